/*
 * Lists stored payment extras; the out variance lets storage of a derived type be used as storage
 * of its base.
 */
using System.Collections.Generic;

namespace BB.Features.Payments.Cash
{
    public interface IPaymentExtraStorage<out TPaymentExtra>
    {
        IEnumerable<TPaymentExtra> List();
    }
}
