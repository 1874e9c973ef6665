/*
 * Wraps a single tier row of the pre-round widget: a progress bar, a completion state holder, a
 * grand-reward component and an unwrap button. The button's click is forwarded as `ButtonClicked`
 * through a named method so that `Dispose` can detach it. `SetState` maps each
 * `WomenSoccerTierState` to a state in the holder that has the tier node's own id.
 */
using System;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal class WomenSoccerPreRoundTierProgressWidgetView : IWomenSoccerPreRoundTierProgressWidgetView
    {
        #region Fields

        private readonly ProgressBarNode _progressBar;
        private readonly IControlComponentHolder _completionStates;
        private readonly AbstractButtonNode _unwrapButton;

        #endregion

        #region Constructors

        /// <summary>
        /// The empty starting handler lets `OnUnwrapButtonClicked` raise the event with no
        /// subscribers and no null check.
        /// </summary>
        public event Action ButtonClicked = () => { };

        public WomenSoccerPreRoundTierProgressWidgetView(AbstractNode tierNode)
        {
            _progressBar = tierNode.FindByIdAndVerify<ProgressBarNode>("progress_item");
            // The state holder is looked up with the tier node's own id, for example "tier_1", so
            // that holder must have the same id as its tier.
            _completionStates = tierNode.FindByIdAndVerify<IControlComponentHolder>(tierNode.Id);
            RewardsComponent = tierNode.FindAndWrapWithRewardsComponent("grand_reward");
            _unwrapButton = tierNode.FindByIdAndVerify<AbstractButtonNode>("unwrap_btn");
            // A named method is subscribed here instead of a lambda so that `Dispose` can remove
            // the same delegate.
            _unwrapButton.Clicked += OnUnwrapButtonClicked;
        }

        #endregion

        public IRewardsComponent RewardsComponent { get; }

        #region IWomenSoccerPreRoundTierProgressWidgetView implementation

        public void SetProgress(int minValue, int value, int maxValue)
        {
            // The bar receives its minimum, current and maximum in one call; for example, (0, 3,
            // 10) shows three tenths filled.
            _progressBar.Numeric.SetValues(minValue, value, maxValue);
        }

        public void SetState(WomenSoccerTierState state)
        {
            // Any enum value not listed here leaves the current state as it is.
            switch (state)
            {
                case WomenSoccerTierState.InProgress:
                    _completionStates.ToState("current");
                    break;
                case WomenSoccerTierState.Locked:
                    _completionStates.ToState("locked");
                    break;
                case WomenSoccerTierState.Completed:
                    _completionStates.ToState("completed");
                    break;
            }
        }

        #endregion

        #region IWomenSoccerPreRoundTierProgressWidgetView implementation

        public void SetButtonEnabled(bool enabled)
        {
            _unwrapButton.Disabled = !enabled;
        }

        public void SetButtonVisible(bool visible)
        {
            _unwrapButton.Visible = visible;
        }

        #endregion

        /// <summary>
        /// This only detaches the button handler; the scene nodes stay in place.
        /// </summary>
        public void Dispose()
        {
            _unwrapButton.Clicked -= OnUnwrapButtonClicked;
        }

        private void OnUnwrapButtonClicked()
        {
            ButtonClicked();
        }
    }
}
