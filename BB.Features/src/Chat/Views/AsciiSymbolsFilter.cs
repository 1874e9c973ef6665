/*
 * Filters text input so that only characters from space through U+00FF reach a node.
 */
using System.Text;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Views
{
    public class AsciiSymbolsFilter : AbstractEventFilter
    {
        private const char MinSymbol = ' ';
        private const char MaxSymbol = 'ÿ';

        /// <summary>
        /// For a text event on an AbstractNode, it dispatches a new TextEvent with the filtered
        /// text on that node and returns true. Any other pair returns false.
        /// </summary>
        public override bool FilterEvent(IEventListener listener, Event e)
        {
            var textEvent = e as TextEvent;
            var abstractNode = listener as AbstractNode;

            if (textEvent != null && abstractNode != null)
            {
                abstractNode.DispatchEvent(new TextEvent(RemoveSymbols(textEvent.Text)));
                return true;
            }

            return false;
        }

        private static string RemoveSymbols(string text)
        {
            StringBuilder sb = null;

            for (var i = 0; i < text.Length; ++i)
            {
                var c = text[i];

                if (c < MinSymbol || MaxSymbol < c)
                {
                    if (sb == null)
                        sb = new StringBuilder(text, 0, i, text.Length);
                    
                    continue;
                }

                sb?.Append(c);
            }

            return sb == null ? text : sb.ToString();
        }
    }
}
