/*
 * Builds a rules popup whose play button closes it. Enter activates that button only when the
 * keyboard settings enable it.
 */
using BB.Assets;
using BB.Features.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Features.Dice.Common.Views.Popups
{
    internal class DiceRulesPopupView : Popup<Unit>, IDiceRulesPopupView
    {
        public DiceRulesPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) 
            : base(rootNode, contentManager)
        {
            var button = rootNode.FindById<AbstractButtonNode>("btn_play");
            HandleCloseButton(button);
            button.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }
    }
}
