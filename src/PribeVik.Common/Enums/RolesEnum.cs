using System.ComponentModel;

namespace PribeVik.Common.Enums;

/// <summary>
/// The seeded roles; each Description is the role's stored name.
/// </summary>
public enum RolesEnum
{
    [Description("Super Administrator")]
    SuperAdministrator = 1,

    [Description("Employee")]
    Employee = 2,

    [Description("Dealer")]
    Dealer = 3
}
