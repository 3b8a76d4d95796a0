/*
 * Returns the 23 relationship names as plain strings, in the same order as the seed records in
 * RelationshipTypeSeedDictionary; the two lists are separate, so an edit to one must be repeated
 * in the other.
 */
namespace PribeVik.Common.Dictionaries;

public static class RelationshipTypeDictionary
{
    public static List<string> GetRelationshipTypes()
    {
        return
        [
            "Father",
            "Mother",
            "Spouse",
            "Son",
            "Daughter",
            "Brother",
            "Sister",
            "Father-in-Law",
            "Mother-in-Law",
            "Son-in-Law",
            "Daughter-in-Law",
            "Brother-in-Law",
            "Sister-in-Law",
            "Uncle",
            "Aunt",
            "Nephew",
            "Niece",
            "Cousin",
            "Grandfather",
            "Grandmother",
            "Grandson",
            "Granddaughter",
            "Other"
        ];
    }
}
