/*
 * Exposes ShadowCardAdded, an event that carries an integer.
 */
using System;

namespace BB.Features.SecondChance
{
    public interface ISecondChanceEventProducer
    {
        event Action<int> ShadowCardAdded;
    }
}
