/*
 * Scene view placed under the room that plays the curtain by switching its "curtains" component
 * holder to the "play" state.
 */
namespace BB.Bingo.RoomModules.BlackOut.Views
{
    using BB;
    using BB.Assets;
    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using MonosyneExt.Utils;
    using ScreenTracking;

    [ScreenTracking("ExplanationPreloader")]
    internal class BlackOutBackView : UiControl, IBlackOutBackView
    {
        private const string PlayState = "play";

        private readonly IControlComponentHolder _curtains;

        public BlackOutBackView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _curtains = _rootNode.FindById<IControlComponentHolder>("curtains");
        }

        /// <summary>
        /// Returns nothing, so the caller cannot wait for the curtain animation to finish.
        /// </summary>
        public void PlayCurtain()
        {
            _curtains.ToState(PlayState);
        }
    }
}
