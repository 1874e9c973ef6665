/*
 * Holds the header and body text for a payment popup, set once in the constructor and read through
 * readonly fields.
 */
using Core;
using Core.Utils;

namespace BB.Features.Payments.Cash.Models
{
    public class PaymentDynamicPopupViewConfig
    {
        public readonly string Header;
        public readonly string Body;

        public PaymentDynamicPopupViewConfig(string header, string body)
        {
            Header = header;
            Body = body;
        }
    }
}
