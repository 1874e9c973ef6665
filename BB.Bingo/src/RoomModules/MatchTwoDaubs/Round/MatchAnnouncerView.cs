/*
 * Popup that the controller shows as the match announcer: once displayed, it plays its content's
 * "play" state to the end and then closes itself with no result.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.MatchTwoDaubs.Round
{
    internal class MatchAnnouncerView : Popup<Unit>, IMatchAnnouncerView
    {
        private const string PlayAnimationName = "play";

        public MatchAnnouncerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // do nothing
        }

        protected override async void OnShowed()
        {
            // Content is cast to ControlNode, and the close waits for the state transition to
            // complete.
            await ((ControlNode)Content).ToStateAsync(PlayAnimationName);

            DoClose(Unit.Nothing);
        }
    }
}
