/*
 * Cell view for a seed that is still locked. It forwards clicks on btn_seed_lock to the bound
 * model's DoClick, and it shows a locked-item tooltip anchored to that button inside the
 * garden_tooltip_ph container when the table component calls ShowSeedLockedTooltipAsync.
 */
using BB.Assets.Download;
using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Views
{
    internal class ChefGardenSeedButtonLockedView : ChefGardenSeedButtonViewBase<ChefGardenSeedButtonLockedViewModel>
    {
        private readonly ContainerNode _tooltipPlaceholder;
        private readonly AbstractButtonNode _seedButton;

        public ChefGardenSeedButtonLockedView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader)
            : base(rootNode, contentManager, loader)
        {
            _tooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("garden_tooltip_ph");

            _seedButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_seed_lock");
            // Model is read at click time, so the handler follows whichever model was most
            // recently bound to this view.
            _seedButton.Clicked += () => Model.DoClick();
        }

        public Task ShowTooltipAsync(IChefGardenLockedItemTooltip tooltip)
        {
            return tooltip.ShowAsync(_tooltipPlaceholder, _seedButton);
        }
    }
}
