/*
 * Container view that places per-bundle badges into numbered placeholders and forwards item and
 * mode calls to them. Badges are kept in a list in the order they were added, and item calls pick
 * a badge by that list position. Mode calls go only to badges that are currently active and
 * complete when all of them finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views
{
    internal class BuyCardIndicatorBadgeHolderView : RemoteResourceContentView, IBuyCardIndicatorBadgeHolderView
    {
        private const string PlaceholderIdTemplate = "promo_indicator_ph_{0}";
        private readonly List<IBuyCardIndicatorView> _views = new List<IBuyCardIndicatorView>();

        public BuyCardIndicatorBadgeHolderView(ContainerNode content, IHierarchicContentManager contentManager) : base(content, contentManager)
        {
        }

        /// <summary>
        /// Maps straight onto Content.Hidden, so the holder's visibility is read back from the
        /// scene rather than stored.
        /// </summary>
        public bool IsActive
        {
            get => !Content.Hidden;
            set => Content.Hidden = !value;
        }

        /// <summary>
        /// Index 0 looks for promo_indicator_ph_0; the view is appended to the list, so indexes
        /// must be added in order from 0 for list positions to match them.
        /// </summary>
        public void SetBadgeView(IBuyCardIndicatorView view, int index)
        {
            var placeholderId = string.Format(PlaceholderIdTemplate, index);
            var modeContainerNode = Content.FindById<ContainerNode>(placeholderId);
            if (modeContainerNode == null)
            {
                throw new InvalidOperationException($"Holder absent for badge with index: {index}!");
            }

            modeContainerNode.AddChild(view);
            _views.Add(view);
        }

        public void SetItem(RoundItemsModel model, int cardsIndex, int modeIndex)
        {
            // cardsIndex is a list position; a value outside the added badges throws from the list
            // indexer.
            _views[cardsIndex].SetItem(model, modeIndex);
        }

        public void SetPromoItem(RoundItemsModel model, int cardsIndex, int modeIndex)
        {
            _views[cardsIndex].SetPromoItem(model, modeIndex);
        }

        public Task SetModeAsync(int modeIndex, CancellationToken token)
        {
            // With no active badges the returned task completes at once.
            return Task.WhenAll(_views
                .Where(v => v.IsActive)
                .Select(v => v.SetModeAsync(modeIndex, token))
            );
        }

        public Task ShowUpdateModeAnimationAsync(int fromModeIndex, int toModeIndex, CancellationToken token)
        {
            return Task.WhenAll(_views
                .Where(v => v.IsActive)
                .Select(v => v.ShowUpdateModeAnimationAsync(fromModeIndex, toModeIndex, token))
            );
        }
    }
}
