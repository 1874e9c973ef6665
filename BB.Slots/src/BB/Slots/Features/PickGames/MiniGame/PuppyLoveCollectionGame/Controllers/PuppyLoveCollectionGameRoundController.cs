/*
 * Round controller for the Puppy Love collection game. After the base class uncovers a collection
 * reward, it moves the matching slot in the collection panel to its winning state. This happens
 * only for a live pick, not a restored one, and only when the item was found and is not yet
 * collected.
 */
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Networking;
using BB.Slots.Features.Common.Views;
using BB.Slots.Features.PickGames.Common.Communication;
using BB.Slots.Features.PickGames.Common.Controllers;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Controllers;
using BB.Utils;
using Monosyne.Animations;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.MiniGame.PuppyLoveCollectionGame.Controllers
{
    internal class PuppyLoveCollectionGameRoundController : CollectionGameRoundController
    {
        public PuppyLoveCollectionGameRoundController(PickGameRoundParams parameters, ISlotDataModelsHolder dataModelsHolder, IShowPopupCommand showPopupCommand, ISlotErrorHandler slotErrorHandler, IPickGameApi api, GameSession gameSession, ISlotUserSession slotSession, IRewardViewFactory rewardViewFactory, IFramedCollectionItemViewFactory framedCollectionItemViewFactory, ICityCollectionProgressDataRepository collectionProgressRepository)
            : base(parameters, dataModelsHolder, showPopupCommand, slotErrorHandler, api, gameSession, slotSession, rewardViewFactory, framedCollectionItemViewFactory, collectionProgressRepository)
        {
        }

        protected override void UncoverCollectionItem(PickRewardModel reward, bool isRestore)
        {
            // Looked up before the base call runs. A null result, meaning the reward id is not in
            // the collection, skips the highlight below.
            var collectionItem = Collection.GetItemById(reward.Id);

            base.UncoverCollectionItem(reward, isRestore);

            // Restored rounds and items already marked collected get no highlight, so only a fresh
            // pick of a new item plays the winning state.
            if (!isRestore && collectionItem != null && !collectionItem.IsCollected)
            {
                var indexOfItem = Collection.Items.IndexOf(collectionItem);
                // Panel slots are named by the item's position in Collection.Items. For example,
                // the third item maps to collection_2.
                var itemNode = CollectionRoundView.CollectionItemsPanel.FindById($"collection_{indexOfItem}");
                // The null-conditional call and the null check skip the highlight when no slot
                // node or state holder comes back.
                var states = itemNode?.FindById<IControlComponentHolder>("placeholder_states");
                if (states != null)
                {
                    states.ToState("show_item_winning");
                }
            }
        }
    }
}
