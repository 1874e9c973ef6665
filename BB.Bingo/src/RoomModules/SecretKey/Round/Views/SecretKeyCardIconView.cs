/*
 * Wraps the secret key icon shown on the card's bingo button. It finds the
 * "secret_key_icon_states" control once and returns waitable actions that move it through the
 * appear, show and found states. The control is also exposed so other code can use it as a node,
 * such as the destination of the flying key.
 */
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;
using BB.Assets;

namespace BB.Bingo.RoomModules.SecretKey.Round.Views
{
    internal class SecretKeyCardIconView : UiControl, ISecretKeyCardIconView
    {
        private const string AppearState = "appear";

        private const string ShowState = "show";

        private const string FoundState = "found";

        public SecretKeyCardIconView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            IconStates = _rootNode.FindById<ControlNode>("secret_key_icon_states");
        }

        public ControlNode IconStates { get; }

        /// <summary>
        /// Each step waits for its state change, so appear finishes before show begins.
        /// </summary>
        public AbstractIntervalAction Show()
        {
            return new SequenceInterval(
                    IconStates.ChangeStateAndWait(AppearState),
                    IconStates.ChangeStateAndWait(ShowState)
            );
        }

        public AbstractIntervalAction Found()
        {
            return IconStates.ChangeStateAndWait(FoundState);
        }
    }
}
