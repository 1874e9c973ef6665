/*
 * Splits keyed updates for dynamic slot nodes into a sending side and a receiving side. The
 * dispatcher pushes text or state per key. The producer raises an event with key and value, and
 * returns the last value per key through the Try pattern.
 */
using System;

namespace BB.Slots.Common.Views.Wrappers
{
    internal interface ISlotDynamicNodeEventDispatcher
    {
        void UpdateText(string key, string text);
        void UpdateState(string key, string state);
    }

    internal interface ISlotDynamicNodeEventProducer
    {
        event Action<string, string> TextUpdated;
        event Action<string, string> StateUpdated;
        bool TryGetLastUpdateText(string key, out string value);
        bool TryGetLastUpdateState(string key, out string value);
    }
}
