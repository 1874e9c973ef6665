/*
 * Tier reward entry: it writes the given value into its "value" text. When its "button" is
 * clicked, it moves the "tooltip" states to "show".
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views
{
    internal class TierComponent
    {
        [NotNull]
        private readonly Monosyne.Scene.Components.IControlComponentHolder _tooltipStates;
        
        public TierComponent([NotNull] Monosyne.Scene.V3.AbstractNode rootNode, string value)
        {
            var valueText = rootNode.FindById<Monosyne.Scene.V3.AbstractTextRendererNode>("value");
            valueText.SetText(value);

            var button = rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("button");
            // Subscribed once, for the component's lifetime. Nothing here hides the tooltip, so
            // each click just sets "show" again.
            button.Clicked += OnButtonOnClicked;
            
            _tooltipStates = rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("tooltip");
        }

        private void OnButtonOnClicked()
        {
            _tooltipStates.ToState("show");
        }
    }
}
