/*
 * Gives a message menu button mute and unmute icon states. At construction it finds the "icon"
 * node under the root, then switches it between its "mute" and "unmute" states.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chat.Moderation.Views
{
    internal class MuteMessageMenuButtonFeature : IMessageMenuButtonFeature
    {
        private readonly IControlComponentHolder _iconStates;

        public MuteMessageMenuButtonFeature(AbstractNode root)
        {
            _iconStates = root
                .FindById<IControlComponentHolder>("icon")
                .VerifyElementNotNull("icon");
        }

        public void Mute()
        {
            _iconStates.ToState("mute");
        }

        public void Unmute()
        {
            _iconStates.ToState("unmute");
        }
    }
}
