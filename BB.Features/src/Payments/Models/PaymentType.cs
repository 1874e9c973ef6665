/*
 * Two payment kinds numbered from one, so zero, the default value, has no name.
 */
namespace BB.Features.Payments.Models
{
    public enum PaymentType
    {
        InGameCurrency = 1,
        Cash = 2
    }
}
