/*
 * Supplies the payment method names used for seeding, Cash, Online and Cheque; each call builds a
 * fresh list of new objects.
 */
namespace PribeVik.Common.Dictionaries;

public static class PaymentMethodDictionary
{
    public static List<PaymentMethodSeedData> GetPaymentMethods() => new()
    {
        new PaymentMethodSeedData { Name = "Cash" },
        new PaymentMethodSeedData { Name = "Online" },
        new PaymentMethodSeedData { Name = "Cheque" }
    };
}

public class PaymentMethodSeedData
{
    public string Name { get; set; } = string.Empty;
}
