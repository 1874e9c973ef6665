/*
 * Second-chance purchase popup loaded from the scene resource named in its attribute. The
 * controller first gives it collection items, then SetContent. SetContent fills each item's
 * placeholder in the content view with a collection reward view, moves the close button into
 * "close_placeholder" when that node exists, scales the content to fit, and attaches it.
 * RemoveContent detaches the stored view. The close button closes the popup.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.SecondChance.Models;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.SecondChance.View
{
    [SceneResource("builtin/bingo/popups/second_chance_new", "scene.object")]
    internal class SecondChancePurchasePopup : Popup<bool>, ISecondChancePurchasePopup
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private IContentView _contentView;
        private SecondChanceCollectionItemInfo[] _items;

        private readonly ButtonNode _closeButton;

        public SecondChancePurchasePopup(
            IRewardViewFactory rewardViewFactory,
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rewardViewFactory = rewardViewFactory;

            _closeButton = rootNode.FindByIdAndVerify<ButtonNode>("btn_close");
            HandleCloseButton(_closeButton);
        }

        public void SetCollectionItems(SecondChanceCollectionItemInfo[] items)
        {
            _items = items;
        }

        public void SetContent(IContentView contentView)
        {
            _contentView = contentView;
            
            // With no items, the content view is stored for RemoveContent but is neither filled,
            // scaled nor attached, and the close button stays in place.
            if (_items.IsNullOrEmpty())
            {
                return;
            }

            SetItems(_items, contentView);

            ContainerNode closeButtonPlaceHolder = _contentView.Content.FindById<ContainerNode>("close_placeholder");
            // Without a "close_placeholder" node the close button stays where it is.
            if (closeButtonPlaceHolder != null)
            {
                _closeButton.SwapParent(closeButtonPlaceHolder);
            }
            _contentView.Scale(Content, StretchMode.ScaleToFitInnerRect);
            Content.AddChild(contentView);
        }

        public void RemoveContent()
        {
            Content.RemoveChild(_contentView);
        }

        public void ConfigureContainer(
            bool hideBackground,
            bool hideTitleRibbon,
            FeaturePopupCloseButtonModel closeButtonModel)
        {
        }

        private void SetItems(IReadOnlyList<SecondChanceCollectionItemInfo> items, IContentView contentView)
        {
            // Only container nodes with a non-empty id can be matched; the array is built once and
            // reused for every item.
            var placeholders = contentView.Content.FindByType<ContainerNode>()
                .Where(c => !string.IsNullOrEmpty(c.Id)).ToArray();
            foreach (SecondChanceCollectionItemInfo item in items)
            {
                // The first container whose id ends with the component name is used. For example,
                // component "item_a" matches a container "slot_item_a". Items with no matching
                // container, or a container without an "mc_placeholder" child, are skipped.
                var itemContainer = placeholders.FirstOrDefault(c => c.Id.EndsWith(item.ComponentName));
                if(itemContainer is null)
                {
                    continue;
                }
                
                var placeholder = itemContainer.FindById<ContainerNode>("mc_placeholder");

                if (placeholder != null)
                {
                    SetItem(item, placeholder);
                }
            }
        }

        private void SetItem(SecondChanceCollectionItemInfo itemInfo, ContainerNode placeholder)
        {
            // The reward view is sized to the placeholder's bounds. Custom centering is off only
            // for puzzle collections and on for every other type.
            var view = _rewardViewFactory.Create(RewardType.Collection, new Options
            {
                Id = itemInfo.CollectionItemId, Size = placeholder.BoundingRect.Size(),
                IsCustomCentering = itemInfo.CollectionType != City.Models.CollectionType.Puzzle
            });

            view.Scale(placeholder, StretchMode.ScaleToFill);
            placeholder.AddChild(view);
        }
    }
}
