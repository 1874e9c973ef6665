/*
 * Event filter that strips every match of a regex pattern from typed text. When anything was
 * stripped, it passes the cleaned text on in place of the original.
 */
using System.Text.RegularExpressions;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.TeamManagement
{
    internal class TeamTextInputFilter : AbstractEventFilter
    {
        private readonly AbstractNode _sceneObject;
        private readonly string _regex;

        public TeamTextInputFilter(string regex, AbstractNode sceneObject)
        {
            _sceneObject = sceneObject;
            _regex = regex;
        }

        public override bool FilterEvent(IEventListener listener, Event e)
        {
            if (e is TextEvent textEvent)
            {
                // For example, the pattern "[^a-z]" turns "ab1" into "ab". Text the pattern leaves
                // untouched is not resent, and the method returns false.
                var filteredText = Regex.Replace(textEvent.Text, _regex, string.Empty);
                if (textEvent.Text != filteredText)
                {
                    ResendEvent(filteredText, textEvent);
                    return true;
                }
            }

            return false;
        }

        protected virtual void ResendEvent(string text, TextEvent ev)
        {
            _sceneObject?.SendEvent(new TextEvent(text));
            ev.Accept(text);
        }
    }
}
