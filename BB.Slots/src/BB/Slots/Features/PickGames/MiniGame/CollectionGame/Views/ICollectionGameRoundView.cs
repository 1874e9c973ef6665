/*
 * Contract for a collection game round, adding an instruction node and a collection items panel
 * and stack. Its calls mark the collection complete and set the coin completion reward. The outro
 * win is set from per-reward-type amounts plus a collected item count, and an item sound is chosen
 * by pick action.
 */
using System.Collections.Generic;
using BB.Slots.Features.Common;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using Monosyne;
using Monosyne.Scene.V3;
using ContentSystem.Scenes;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views
{
    internal interface ICollectionGameRoundView : IPickGameRoundView
    {
        ControlNode Instruction { get; }
        ContainerNode CollectionItemsPanel { get; }
        CollectionItemsStack CollectionItemsStack { get; }

        void SetCollectionComplete();
        void SetCompletionReward(int coinsReward);
        void SetOutroWin(Dictionary<PickGameRewardType, long> rewards, int collectionItemsCount);
        void PlayItemSound(PickAction action);
    }
}
