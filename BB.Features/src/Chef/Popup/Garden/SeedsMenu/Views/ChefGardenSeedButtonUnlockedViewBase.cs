/*
 * Shared base for unlocked seed cells. It wires the seed, plant and info buttons to the bound
 * model and mirrors the model's IsShown flag in btn_seed_unlock_states on each bind. It also plays
 * the show and hide animations when the table component calls them. Showing the plant tooltip
 * raises the cell's draw order, and the next hide restores the saved value.
 */
using BB.Assets.Download;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Views
{
    internal abstract class ChefGardenSeedButtonUnlockedViewBase<TViewModel> : ChefGardenSeedButtonViewBase<TViewModel>, IChefGardenSeedButtonUnlockedView
        where TViewModel : ChefGardenSeedButtonUnlockedViewModel
    {
        private readonly IControlComponentHolder _seedButtonStates;
        private readonly IControlComponentHolder _tooltipStates;

        /// <summary>
        /// Draw order saved by ShowPlantTooltip. It is null until the tooltip has been shown once
        /// and is never cleared afterwards, so every later hide writes it back.
        /// </summary>
        private int? _originalDrawOrder;

        protected ChefGardenSeedButtonUnlockedViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader)
            : base(rootNode, contentManager, loader)
        {
            _seedButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_seed_unlock_states");
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tt_plant_btn");
            
            var seedButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_seed_unlock");
            seedButton.Clicked += () => Model.DoClick();

            var plantButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_plant");
            plantButton.Clicked += () => Model.DoPlant();

            var infoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_info");
            infoButton.Clicked += () => Model.DoShowInfo();
        }

        public override void SetData(TViewModel model, int tag = 0)
        {
            base.SetData(model, tag);

            // Enters the static show or hide state without animation, so a freshly bound cell
            // matches IsShown at once.
            _seedButtonStates.ToState(!Model.IsShown ? "hide" : "show");
        }

        public void PlayHideAnimation()
        {
            _seedButtonStates.ToState("anim_hide");

            if (_originalDrawOrder != null)
            {
                Content.DrawOrder = _originalDrawOrder.Value;
            }
        }

        public void PlayShowAnimation()
        {
            _seedButtonStates.ToState("anim_show");
        }

        public void ShowPlantTooltip()
        {
            _originalDrawOrder = Content.DrawOrder;
            // Raised to int.MaxValue while the tooltip is shown. The value saved on the line above
            // is what PlayHideAnimation puts back.
            Content.DrawOrder = int.MaxValue;

            _tooltipStates.ToState("show");
        }
    }
}
