/*
 * Supplies the three payment status names, Draft, Posted and Voided, as NameSeedData items,
 * building a new list on each call.
 */
namespace PribeVik.Common.Dictionaries;

public static class PaymentStatusDictionary
{
    public static List<NameSeedData> GetPaymentStatuses() => new()
    {
        new NameSeedData { Name = "Draft" },
        new NameSeedData { Name = "Posted" },
        new NameSeedData { Name = "Voided" }
    };
}

public class NameSeedData
{
    public string Name { get; set; } = string.Empty;
}
