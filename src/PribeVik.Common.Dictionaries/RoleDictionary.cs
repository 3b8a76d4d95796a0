/*
 * Supplies the three seed roles, super administrator, employee and dealer, each pairing a name
 * derived from a RolesEnum member with a fixed description.
 */
using PribeVik.Common.Enums;
using PribeVik.Common.Helpers;

namespace PribeVik.Common.Dictionaries;

public static class RoleDictionary
{
    public static List<RoleSeedData> GetRoles()
    {
        return
        [
            new RoleSeedData
            {
                // The role name is whatever EnumHelper.DescriptionAttr returns for the enum
                // member, so renaming a role means changing what that call yields for the member
                // rather than editing this list.
                Name = EnumHelper.DescriptionAttr(RolesEnum.SuperAdministrator),
                Description = "Super Administrator with full system access"
            },
            new RoleSeedData
            {
                Name = EnumHelper.DescriptionAttr(RolesEnum.Employee),
                Description = "Standard employee role"
            },
            new RoleSeedData
            {
                Name = EnumHelper.DescriptionAttr(RolesEnum.Dealer),
                Description = "Dealer role for dealer users"
            }
        ];
    }
}

public class RoleSeedData
{
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
}
