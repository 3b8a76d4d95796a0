/*
 * Supplies the four compass directions a plot can face as seed data; every call returns a new
 * list, so a caller can change it without affecting later calls.
 */
namespace PribeVik.Common.Dictionaries;

public static class PlotFaceDirectionDictionary
{
    public static List<PlotFaceDirectionSeedData> GetPlotFaceDirections() => new()
    {
        new PlotFaceDirectionSeedData { Name = "North" },
        new PlotFaceDirectionSeedData { Name = "South" },
        new PlotFaceDirectionSeedData { Name = "East" },
        new PlotFaceDirectionSeedData { Name = "West" }
    };
}

public class PlotFaceDirectionSeedData
{
    public string Name { get; set; } = string.Empty;
}
