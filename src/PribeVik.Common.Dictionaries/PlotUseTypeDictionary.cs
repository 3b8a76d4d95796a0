/*
 * Supplies plot use types for seeding, each flagged as sellable or not: Residential and Commercial
 * are sellable, the other five are not.
 */
namespace PribeVik.Common.Dictionaries;

public static class PlotUseTypeDictionary
{
    public static List<PlotUseTypeSeedData> GetPlotUseTypes() => new()
    {
        new PlotUseTypeSeedData { Name = "Residential", IsSellable = true },
        new PlotUseTypeSeedData { Name = "Commercial", IsSellable = true },
        new PlotUseTypeSeedData { Name = "Mosque", IsSellable = false },
        new PlotUseTypeSeedData { Name = "School", IsSellable = false },
        new PlotUseTypeSeedData { Name = "Park", IsSellable = false },
        new PlotUseTypeSeedData { Name = "Hospital", IsSellable = false },
        new PlotUseTypeSeedData { Name = "Other", IsSellable = false }
    };
}

public class PlotUseTypeSeedData
{
    public string Name { get; set; } = string.Empty;
    /// <summary>
    /// Defaults to true, so an entry added without setting IsSellable counts as sellable.
    /// </summary>
    public bool IsSellable { get; set; } = true;
}
