/*
 * Keeps payments in an in-memory list mirrored to a key-value store keyed by PaymentId. The
 * constructor loads every stored payment once. After that, reads come only from the list, while
 * each add, update or remove also writes through to the store. List exposes the Extra of every
 * payment for the extra-storage interface.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using InAppPurchases;

namespace BB.Features.Payments.Cash
{
    public class PaymentStorage<TPurchase> : IPaymentStorage<TPurchase, PaymentExtra>, IPaymentExtraStorage<PaymentExtra> where TPurchase : Purchase
    {
        private readonly global::Core.Settings.IKeyValueStorage _keyValueStorage;
        private readonly List<Payment<TPurchase, PaymentExtra>> _payments;

        public PaymentStorage(global::Core.Settings.IKeyValueStorage keyValueStorage)
        {
            _keyValueStorage = keyValueStorage;
            _payments = new List<Payment<TPurchase, PaymentExtra>>();

            // Keys whose value comes back null are skipped. A loaded payment with no Extra gets a
            // new one so that List never yields null, and an attached debugger breaks here to flag
            // it.
            var keys = _keyValueStorage.GetAllKeys();
            foreach (var key in keys)
            {
                var payment = _keyValueStorage.Get<Payment<TPurchase, PaymentExtra>>(key, null);
                if (payment == null)
                    continue;

                if (payment.Extra == null)
                {
                    payment.Extra = new PaymentExtra();
                    if (Debugger.IsAttached)
                        Debugger.Break();
                }
                _payments.Add(payment);
            }
        }

        /// <summary>
        /// Appends without looking for an existing entry; Update is the path that replaces a
        /// payment with the same id.
        /// </summary>
        public void Add(Payment<TPurchase, PaymentExtra> payment)
        {
            _payments.Add(payment);
            _keyValueStorage.Put(payment.PaymentId, payment);
        }

        public void Update(Payment<TPurchase, PaymentExtra> payment)
        {
            // Payments with a null or empty id are ignored entirely and are neither cached nor
            // stored.
            if (string.IsNullOrEmpty(payment.PaymentId))
                return;

            var existingPayment = _payments.Find(p => p.PaymentId == payment.PaymentId);
            
            if (existingPayment != null)
                _payments.Remove(existingPayment);
            
            _payments.Add(payment);
            _keyValueStorage.Put(payment.PaymentId, payment);
        }

        public void Remove(Payment<TPurchase, PaymentExtra> payment)
        {
            // Matches by PaymentId rather than by reference and writes null under that key; an
            // unknown id changes nothing.
            var existingPayment = _payments.Find(p => p.PaymentId == payment.PaymentId);
            
            if (existingPayment != null)
            {
                _payments.Remove(existingPayment);
                _keyValueStorage.Put<Payment<TPurchase, PaymentExtra>>(existingPayment.PaymentId, null);
            }
        }

        public Payment<TPurchase, PaymentExtra>[] GetAll()
        {
            return _payments.ToArray();
        }

        public IEnumerable<PaymentExtra> List()
        {
            return GetAll().Select(p => p.Extra);
        }
    }
}
