/*
 * Relays second-chance purchases as ShadowCardAdded events carrying the collection id.
 */
using System;
using BB.Features.SecondChance.Models;

namespace BB.Features.SecondChance
{
    public class SecondChanceProcessor : ISecondChanceEventDispatcher, ISecondChanceEventProducer
    {
        /// <summary>
        /// Starts with an empty handler, so Invoke never meets a null delegate.
        /// </summary>
        public event Action<int> ShadowCardAdded = itemId => { };

        public void Add(SecondChancePurchasedModel model)
        {
            ShadowCardAdded.Invoke(model.CollectionId);
        }
    }
}
