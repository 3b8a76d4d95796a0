/*
 * Supplies the two premium mode names, Percent and Fixed, as a fresh seed list on each call.
 */
namespace PribeVik.Common.Dictionaries;

public static class PremiumModeDictionary
{
    public static List<PremiumModeSeedData> GetPremiumModes() => new()
    {
        new PremiumModeSeedData { Name = "Percent" },
        new PremiumModeSeedData { Name = "Fixed" }
    };
}

public class PremiumModeSeedData
{
    public string Name { get; set; } = string.Empty;
}
