/*
 * Shows a sharing popup for each newly collected item in turn and posts the item to the feed when
 * the player picks share. OnStart locks the view context for each item and creates the popup. It
 * wires the popup's click events to analytics while it is shown, then completes the controller
 * once all items are handled. Parameters supplies the new items and the collection used to resolve
 * them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Sharing.Analytics;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.Sharing
{
  class CollectionSharingController : ControllerWithResultBase
  {
    private readonly Parameters _params;
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly IFeedpostSharingCommand _sharingCommand;
    private readonly ICollectionSharingAnalytics _collectionSharingAnalytics;

    public CollectionSharingController(Parameters @params, IShowPopupCommand showPopupCommand,
      IFeedpostSharingCommand sharingCommand, ICollectionSharingAnalytics collectionSharingAnalytics)
    {
      _params = @params;
      _showPopupCommand = showPopupCommand;
      _sharingCommand = sharingCommand;
      _collectionSharingAnalytics = collectionSharingAnalytics;
    }

    public override bool HasFastInitialization
    {
      get { return true; }
    }

    protected override void OnInitialize()
    {
    }

    protected override async void OnStart()
    {
      // Items are handled one after another. The view context lock is held through the popup and
      // any sharing, so the next popup waits for the previous share to finish.
      foreach (var item in _params.NewCollectionItems)
      {
        // Each reward's ItemId is resolved against the collection to get the item shown in the
        // popup.
        var collectionItem = _params.Collection.GetItemById(item.ItemId);
        using (var lockedContext = await this.ViewContext.LockAsync(StopToken))
        {
          var popupCreateResult = await _showPopupCommand.CreatePopupAsync<ICollectionSharingPopup, bool>(
            lockedContext, StopToken);
          // If the popup cannot be created, this item is skipped and the loop moves on.
          if (popupCreateResult.IsCompleted)
          {
            var popup = popupCreateResult.Result;
            popup.WithCollectionItem(collectionItem);
            Subscribe(popup);
            using (popup)
            {
              _collectionSharingAnalytics.ReportPopupImpression();
              var popupResult = await lockedContext.ShowModalAsync(popup, StopToken, ShowingBehaviors.DefaultNoTapOutside);
              // Handlers are detached before the using block disposes the popup.
              Unsubscribe(popup);
              // Sharing needs the controller to be alive and the popup to complete with true,
              // which the popup returns for its share button.
              if (IsControllerAlive && popupResult.IsCompleted && popupResult.Result)
              {
                await ShareCollectionItemAsync(item);
              }
            }
          }
        }
      }

      // Runs after every item has been handled, and also right away when the list is empty.
      Complete(Unit.Nothing);
    }

    protected override void OnStop()
    {
    }

    protected override void OnDispose()
    {
    }

    private void OnExitClicked()
    {
      _collectionSharingAnalytics.ReportPopupExitClick();
    }

    private void OnContinueClicked()
    {
      _collectionSharingAnalytics.ReportPopupContinueClick();
    }

    private void OnSharedClicked()
    {
      _collectionSharingAnalytics.ReportPopupShareClick();
    }

    private void Subscribe(ICollectionSharingPopup popup)
    {
      popup.ExitClicked += OnExitClicked;
      popup.ContinueClicked += OnContinueClicked;
      popup.SharedClicked += OnSharedClicked;
    }

    private void Unsubscribe(ICollectionSharingPopup popup)
    {
      popup.ExitClicked -= OnExitClicked;
      popup.ContinueClicked -= OnContinueClicked;
      popup.SharedClicked -= OnSharedClicked;
    }

    private Task ShareCollectionItemAsync(RewardModel reward)
    {
      // Brag info in the item's options takes priority; otherwise a plain collection post is built
      // from the item id.
      var feedPost = reward.Options?.Brag != null
                       ? Feedpost.FromBragInfo(reward.Options.Brag)
                       : Feedpost.Collection(reward.ItemId);
      return _sharingCommand.ExecuteAsync(this, feedPost);
    }
    
    internal class Parameters
    {
      internal int CityId;

      internal IEnumerable<RewardModel> NewCollectionItems;
      internal Collection Collection;
    }
  }
}
