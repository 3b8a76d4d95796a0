/*
 * Supplies the seven plot file status names used for seeding, in a fixed order, building a new
 * list on each call.
 */
namespace PribeVik.Common.Dictionaries;

public static class PlotFileStatusDictionary
{
    /// <summary>
    /// Refund and Merged are public constants so other code can compare against the exact strings
    /// placed in the seed list.
    /// </summary>
    public const string Refund = "Refund";
    public const string Merged = "Merged";

    public static List<PlotFileStatusSeedData> GetPlotFileStatuses() => new()
    {
        new PlotFileStatusSeedData { Name = "Available" },
        new PlotFileStatusSeedData { Name = "Booked" },
        new PlotFileStatusSeedData { Name = "Allocated" },
        new PlotFileStatusSeedData { Name = "Cancelled" },
        new PlotFileStatusSeedData { Name = "Reserved" },
        new PlotFileStatusSeedData { Name = Refund },
        new PlotFileStatusSeedData { Name = Merged }
    };
}

public class PlotFileStatusSeedData
{
    public string Name { get; set; } = string.Empty;
}
