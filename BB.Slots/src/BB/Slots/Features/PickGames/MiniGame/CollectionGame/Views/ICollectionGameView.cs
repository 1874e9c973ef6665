/*
 * Extends the mini pick game view with an event carrying a PickGameEndResult for collecting after
 * completion, the frame size, and a completion screen shown with a coin reward, a frame node and a
 * share flag.
 */
using System;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.Common.Views;
using Monosyne.Scene.V3;
using Monosyne;

namespace BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views
{
    internal interface ICollectionGameView : IMiniPickGameView
    {
        event Action<PickGameEndResult> CompleteCollectButtonClicked;

        Size FrameSize { get; }

        void ShowCollectionCompleteScreen(int coinsReward, AbstractNode frame, bool isShareAvailable);
    }
}
