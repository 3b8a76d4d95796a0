/*
 * Checks the static lookup lists the program seeds from: screen ids and keys, agreement between
 * the two relationship lists, role names against RolesEnum descriptions, and that each getter
 * builds a new list on every call.
 */
using System.Collections;
using PribeVik.Common.Dictionaries;
using PribeVik.Common.Enums;
using PribeVik.Common.Helpers;

namespace PribeVik.Tests;

public class DictionaryTests
{
    [Fact]
    public void Screens_have_ids_from_one_without_gaps_and_a_distinct_module_and_code_pair()
    {
        var screens = ScreenDictionary.GetScreens();

        // Ids must run 1, 2, ..., Count in list order; with three screens the expected sequence is
        // 1, 2, 3, so a gap or a reordering fails.
        Assert.Equal(Enumerable.Range(1, screens.Count), screens.Select(s => s.Id));
        Assert.Equal(screens.Count, screens.Select(s => (s.ModuleId, s.Code)).Distinct().Count());
    }

    [Fact]
    public void Relationship_lists_agree_name_for_name()
    {
        Assert.Equal(RelationshipTypeDictionary.GetRelationshipTypes(),
            RelationshipTypeSeedDictionary.GetRelationshipTypes().Select(r => r.Name));
    }

    [Fact]
    public void Role_names_are_the_descriptions_that_the_services_look_up()
    {
        var names = RoleDictionary.GetRoles().Select(r => r.Name).ToList();

        Assert.Equal(Enum.GetValues<RolesEnum>().Select(r => r.DescriptionAttr()), names);
        Assert.Contains(RolesEnum.SuperAdministrator.DescriptionAttr(), names);
        Assert.Contains("Employee", names);
    }

    [Fact]
    public void Each_call_returns_a_fresh_list()
    {
        Func<IList>[] getters =
        [
            ScreenDictionary.GetScreens, RoleDictionary.GetRoles, PaymentMethodDictionary.GetPaymentMethods,
            PaymentStatusDictionary.GetPaymentStatuses, PlotFaceDirectionDictionary.GetPlotFaceDirections,
            PlotFileStatusDictionary.GetPlotFileStatuses, PlotUseTypeDictionary.GetPlotUseTypes,
            PremiumModeDictionary.GetPremiumModes, RelationshipTypeDictionary.GetRelationshipTypes,
            RelationshipTypeSeedDictionary.GetRelationshipTypes
        ];
        foreach (var get in getters)
        {
            var first = get();
            var count = first.Count;
            // Clearing the first list must not change the next call's count, which holds only if
            // each call builds a new list rather than handing out a shared one.
            first.Clear();
            Assert.Equal(count, get().Count);
            Assert.NotEqual(0, count);
        }
    }
}
