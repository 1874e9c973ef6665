/*
 * Choose-your-reward popup view. It takes hidden reward wrapper views and index-keyed revealable
 * views, updates the views after a choice, and raises RewardClicked with an index. It shows and
 * hides asynchronously and plays a selection animation for the chosen index, which can also
 * include a reveal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.ChooseYourReward.Popup.View
{
    internal interface IChooseYourRewardPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action<int> RewardClicked;

        void SetRewardWrapperViews(IReadOnlyList<IRewardWrapperView> hiddenRewardViews);

        void SetRevealableRewardViews(Dictionary<int, RewardViewDescriptionHolder> revealableRewardViews);

        void UpdateRewardViews(Dictionary<int, RewardViewDescriptionHolder> views, int chosenIndex);

        Task ShowAsync();

        Task HideAsync();

        Task ShowSelectAnimationAsync(int chosenOptionIndex, bool needToReveal);
    }
}
