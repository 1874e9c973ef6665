/*
 * Shows the recompleted credit amount and waits for Collect. Collect plays the "collect" animation
 * state to its end and only then closes the popup. The back button is ignored, so Collect, by
 * click or by Enter when enabled, is the only exit defined here.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Recomplete.Views
{
    internal class RewardPopup : Popup<Unit>, IRewardPopup
    {
        #region Fields

        private readonly AbstractTextRendererNode _amountTextNode;

        #endregion

        #region Constructors

        public RewardPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _amountTextNode = _rootNode.FindById<AbstractTextRendererNode>("amount");

            var collectButton = _rootNode.FindById<ButtonNode>("button_collect");
            collectButton.Clicked += async () =>
            {
                // The animation holder is looked up on each click rather than once in the
                // constructor.
                var animationHolder = _rootNode.FindById<IControlComponentHolder>("reward_animation");
                await animationHolder.ToStateAsync("collect");
                DoClose(Unit.Nothing);
            };
            collectButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            IgnoreBackButton();
        }

        #endregion

        #region Implementation of IRewardPopup

        /// <summary>
        /// Sets only the text; the controller calls it from the configure callback before the popup
        /// is shown.
        /// </summary>
        public void SetCredits(long amount)
        {
            _amountTextNode.SetText(amount.ToCommaSeparatedString());
        }

        #endregion
    }
}
