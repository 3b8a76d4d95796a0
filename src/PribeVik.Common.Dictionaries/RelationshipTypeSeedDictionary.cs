/*
 * Supplies the same 23 relationship names as RelationshipTypeDictionary, wrapped in
 * RelationshipTypeSeedData records for seeding.
 */
namespace PribeVik.Common.Dictionaries;

public static class RelationshipTypeSeedDictionary
{
    /// <summary>
    /// Each call builds a new list of new records; the order and spelling here, including hyphens
    /// and casing, mirror the plain string list entry for entry, and nothing links the two, so they
    /// only stay equal if both are edited together.
    /// </summary>
    public static List<RelationshipTypeSeedData> GetRelationshipTypes() =>
    [
        new() { Name = "Father" },
        new() { Name = "Mother" },
        new() { Name = "Spouse" },
        new() { Name = "Son" },
        new() { Name = "Daughter" },
        new() { Name = "Brother" },
        new() { Name = "Sister" },
        new() { Name = "Father-in-Law" },
        new() { Name = "Mother-in-Law" },
        new() { Name = "Son-in-Law" },
        new() { Name = "Daughter-in-Law" },
        new() { Name = "Brother-in-Law" },
        new() { Name = "Sister-in-Law" },
        new() { Name = "Uncle" },
        new() { Name = "Aunt" },
        new() { Name = "Nephew" },
        new() { Name = "Niece" },
        new() { Name = "Cousin" },
        new() { Name = "Grandfather" },
        new() { Name = "Grandmother" },
        new() { Name = "Grandson" },
        new() { Name = "Granddaughter" },
        new() { Name = "Other" }
    ];
}

public class RelationshipTypeSeedData
{
    public string Name { get; set; } = string.Empty;
}
