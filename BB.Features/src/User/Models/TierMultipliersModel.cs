/*
 * Per-currency multipliers and a store tier panel switch; the dictionary field is readonly but its
 * entries can change.
 */
using System.Collections.Generic;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;

namespace BB.Features.User.Models
{
    public class TierMultipliersModel
    {
        public readonly Dictionary<CurrencyType, int> MultiplierByCurrencyType = new Dictionary<CurrencyType, int>();
        public bool IsStoreTierPanelEnabled;
    }
}
