/*
 * Keeps the last text and the last state for each key and broadcasts every update. Subscribers
 * that arrive late can read what they missed through the TryGet methods.
 */
using System;
using System.Collections.Generic;

namespace BB.Slots.Common.Views.Wrappers
{
    internal class TextUpdateProcessor : ISlotDynamicNodeEventDispatcher, ISlotDynamicNodeEventProducer
    {
        private readonly Dictionary<string, string> _storageState = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _storageText = new Dictionary<string, string>();

        /// <summary>
        /// The empty default handlers mean Invoke never meets a null event, even when nobody has
        /// subscribed.
        /// </summary>
        public event Action<string, string> TextUpdated = (a, b) => { };
        public event Action<string, string> StateUpdated = (a, b) => { };

        public void UpdateText(string key, string text)
        {
            // The value is stored before the event is raised, so a handler that reads the key back
            // already sees it; a repeated key just overwrites.
            _storageText[key] = text;
            TextUpdated.Invoke(key, text);
        }

        public void UpdateState(string key, string state)
        {
            _storageState[key] = state;
            StateUpdated.Invoke(key, state);
        }

        public bool TryGetLastUpdateText(string key, out string value)
        {
            return _storageText.TryGetValue(key, out value);
        }

        public bool TryGetLastUpdateState(string key, out string value)
        {
            return _storageState.TryGetValue(key, out value);
        }
    }
}
