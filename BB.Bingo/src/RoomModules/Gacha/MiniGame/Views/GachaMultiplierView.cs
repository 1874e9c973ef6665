/*
 * Minigame multiplier widget. It finds a state holder with the id "multiplier" and a text node
 * with the id "value_multiplier" under its root. It writes the amount as plain decimal text, hides
 * by clearing the content's visibility, and switches to the "fly" state on request.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    public class GachaMultiplierView : UiControl, IGachaMultiplierView
    {
        private readonly IControlComponentHolder _states;
        private readonly AbstractTextRendererNode _textField;

        public GachaMultiplierView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _states = rootNode.FindById<IControlComponentHolder>("multiplier");
            _textField = rootNode.FindById<AbstractTextRendererNode>("value_multiplier");
        }

        public void SetAmount(int amount)
        {
            _textField.SetText(amount.ToString());            
        }

        public void Hide()
        {
            Content.Visible = false;
        }

        public void ToFlyState()
        {
            _states.ToState("fly");
        }
    }
}
