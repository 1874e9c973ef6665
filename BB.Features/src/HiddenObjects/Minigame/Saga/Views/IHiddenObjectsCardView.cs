/*
 * One saga level card. It raises Clicked and shows a title, a status, a difficulty with an
 * exclusive flag, an item count, and a price with a sale flag. It also has a buy button, rewards
 * and a no-balance tooltip. A postcard view can be set and cleared, and a status change, a price
 * reduction, a price blink and level entering or leaving can each be awaited.
 */
using BB.Assets;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    internal interface IHiddenObjectsCardView : IContentView, IDisposableOwner
    {
        event Action Clicked;

        IVisibleRewardsComponent RewardsComponent { get; }

        ITooltipComponent NoBalanceTooltipComponent { get; }

        void SetTitle(string title);

        void SetStatus(LevelStatus status);

        Task SetStatusAsync(LevelStatus status);

        void SetDifficulty(int difficulty, bool isExclusive);

        void SetItemsCount(int count);

        void SetPrice(int price, bool isSale);

        void SetBuyButtonVisibility(bool isVisible);

        Task ReducePriceAsync(int oldPrice, int newPrice, CancellationToken token);

        void SetPostcardView(IContentView view);

        void ClearPostcardView();

        Task AnimateLevelAsync(bool isEntering);

        Task BlinkPriceAsync(bool isSale);
    }
}
