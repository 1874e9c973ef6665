/*
 * Filters text events by deleting every match of a regex from the typed text. When something was
 * removed, it sends a new TextEvent carrying the cleaned text to the scene object, accepts the
 * original event with that text, and returns true. Unchanged text and events that are not text
 * events pass through and return false.
 */
using System.Text.RegularExpressions;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.TeamManagement
{
    internal class TextInputFilter : AbstractEventFilter
    {
        private readonly AbstractNode _sceneObject;
        private readonly string _regex;

        public TextInputFilter(string regex, AbstractNode sceneObject)
        {
            _sceneObject = sceneObject;
            _regex = regex;
        }

        public override bool FilterEvent(IEventListener listener, Event e)
        {
            if (e is TextEvent textEvent)
            {
                // For example, a pattern of "[^a-z]" turns "ab1c" into "abc". Because the texts
                // differ, the event is re-sent.
                string newText = Regex.Replace(textEvent.Text, _regex, string.Empty);
                if (textEvent.Text != newText)
                {
                    ResendEvent(newText, textEvent);
                    return true;
                }
            }

            return false;
        }

        protected virtual void ResendEvent(string text, TextEvent ev)
        {
            // When no scene object was given, nothing is re-sent, but the original event is still
            // accepted with the cleaned text.
            _sceneObject?.SendEvent(new TextEvent(text));
            ev.Accept(text);
        }
    }
}
