/*
 * View for an upcoming dish cell. It adds nothing to the base, so it shows only the dish number,
 * the upper text state and the bound state, with no images or checkmark.
 */
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Views
{
    internal class ChefFutureSpecialDishView : ChefSpecialDishViewBase<ChefFutureSpecialDishViewModel>
    {
        public ChefFutureSpecialDishView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
        }
    }
}
