/*
 * The balance tile. It stacks title and item views vertically inside "items_cont" and indexes them
 * for later animation: items by power-up type and titles by display group. SetContentViews must
 * run once before any Play or Update call, since those calls look views up in the dictionaries it
 * fills. A type or group that is not registered makes the indexer throw KeyNotFoundException. A
 * repeated type or group makes Add throw.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.PowerUps.Models;
using BB.Features.Store.Tabs.PowerUps.Models;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    internal class PowerUpsBalanceTileView : UiControl, IPowerUpsBalanceTileView
    {
        /// <summary>
        /// Re-raises clicks from every item view, so listeners subscribe once on the tile rather
        /// than on each item.
        /// </summary>
        public event Action<ContainerNode, StorePowerUpsModel> ItemClicked = (a,b) => { };
        public Size Size => _rootNode.BoundingRect.Size();

        private readonly ContainerNode _contentContainer;

        /// <summary>
        /// Filled by SetContentViews, keyed by each item model's Type.
        /// </summary>
        private readonly Dictionary<PowerUpType, IPowerUpsBalanceItemView> _powerUpsItemViews = new Dictionary<PowerUpType, IPowerUpsBalanceItemView>();
        /// <summary>
        /// Filled by SetContentViews, keyed by each title's DisplayGroup.
        /// </summary>
        private readonly IDictionary<string, IPowerUpsBalanceTitleView> _typeTitlesAnim = new Dictionary<string, IPowerUpsBalanceTitleView>();

        public PowerUpsBalanceTileView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _contentContainer = _rootNode.FindByIdAndVerify<ContainerNode>("items_cont");
        }

        public void PlayTitleAnimFor(PowerUpType type)
        {
            var itemView = _powerUpsItemViews[type];
            // The item model's Group selects the title. It must equal a DisplayGroup set when the
            // tile was built.
            string type1 = itemView.Model.Group;
            _typeTitlesAnim[type1].PlayAnimation();
        }

        public void PlayEnrollmentAnim(PowerUpType type, int amount)
        {
            var itemView = _powerUpsItemViews[type];
            itemView.PlayEnrollmentAnim(amount);
        }

        public void UpdateAmountView(PowerUpType type, int amount)
        {
            var itemView = _powerUpsItemViews[type];
            itemView.UpdateAmountView(amount);
        }

        public void SetContentViews(List<IContentView> balanceTileContentViews)
        {
            // A single vertical layout group takes the full size of the content container.
            VerticalLayoutGroupNode balanceViewsGroup = new VerticalLayoutGroupNode(Game)
            {
                BoundingRect = new Rectangle(_contentContainer.BoundingRect.Size())
            };
            _contentContainer.AddChild(balanceViewsGroup);
            int takenHeight = 0;
            int order = 0;
            foreach (var contentView in balanceTileContentViews)
            {
                if (contentView is IPowerUpsBalanceItemView powerUpsBalanceItemView)
                {
                    powerUpsBalanceItemView.Clicked += (ph, model) => { ItemClicked(ph, model); };
                    _powerUpsItemViews.Add(powerUpsBalanceItemView.Model.Type, powerUpsBalanceItemView);
                }

                if (contentView is IPowerUpsBalanceTitleView powerUpsBalanceTitleView)
                {
                    _typeTitlesAnim.Add(powerUpsBalanceTitleView.DisplayGroup, powerUpsBalanceTitleView);
                }

                // Each view is wrapped in a layout element with its own bounds. DrawOrder counts
                // up in list order: 0, 1, 2 and so on.
                var layoutElementNode = new BoundsLayoutElementNode(Game)
                {
                    BoundingRect = contentView.Content.BoundingRect,
                    DrawOrder = order++
                };
                // Content heights are summed here to work out the spacing below.
                takenHeight += (int)contentView.Content.BoundingRect.Height;
                layoutElementNode.SetContentAsChild(contentView.Content);
                balanceViewsGroup.AddLayoutElementAsChild(layoutElementNode);
                // Each content view is added to the tile's ownership through AddOwnership.
                AddOwnership(contentView);
            }

            // Spacing spreads the leftover height evenly over the gaps. For example, a 400 px
            // container holding 340 px of content across 4 views gives (400-340)/3 = 20. A single
            // view has no gaps and gets 0, and an empty list divides by -1.
            int itemSpacing = balanceTileContentViews.Count == 1 ? 0 : ((int)_contentContainer.BoundingRect.Height - takenHeight) / (balanceTileContentViews.Count - 1);
            balanceViewsGroup.LinearLayoutGroup.VerticalSpacing = itemSpacing;
        }
    }
}
