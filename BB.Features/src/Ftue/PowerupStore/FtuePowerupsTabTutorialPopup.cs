/*
 * The tutorial popup view. It exposes the coin placeholder, a hide transition and a click sound,
 * and forwards the collect button's click as CollectButtonClicked. Since the back button is
 * ignored, the popup can only be left through the collect flow or by the controller stopping.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Features.Ftue.PowerupStore
{
    internal class FtuePowerupsTabTutorialPopup : Popup<Unit>, IFtuePowerupsTabTutorialPopup
    {
        /// <summary>
        /// Starting with an empty handler lets it be raised without a null check.
        /// </summary>
        public event Action CollectButtonClicked = () => { };

        private readonly IControlComponentHolder _popupStates;
        private readonly IControlComponentHolder _clickSoundStates;

        public FtuePowerupsTabTutorialPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            // The controller passes this node to the animator as the point where the coins and the
            // source stars start.
            CoinsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ph_coins");
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _clickSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("click_sound");
            var collectButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect");
            collectButton.Clicked += () => CollectButtonClicked();
            IgnoreBackButton();
        }

        public ContainerNode CoinsPlaceholder { get; }

        public Task HideAsync() => _popupStates.ToStateAsync("hide");

        /// <summary>
        /// Unlike HideAsync, this switches state without returning a task, so the caller does not
        /// wait for the sound.
        /// </summary>
        public void PlayClickSound() => _clickSoundStates.ToState("play");
    }
}
