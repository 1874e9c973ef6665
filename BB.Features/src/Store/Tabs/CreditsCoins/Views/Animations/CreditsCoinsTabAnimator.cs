/*
 * Plays the animation for collecting a freebie reward on the credits and coins tab, in a plain or
 * a VIP form. A public entry point builds the reward popup under a spinner overlay and fills in
 * the reward amount text. It then picks an animation scenario and hides the freebie tile while the
 * popup runs that scenario. Initialize must be called with the tab view before either play method,
 * because the tile is hidden through that view's TabAnimator.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Builders;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Commands;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using BB.Features.Store.Tabs.Boosts.Views.Animations;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.CreditsCoins.Views.Animations
{
    internal class CreditsCoinsTabAnimator : ICreditsCoinsTabAnimator
    {
        private readonly IShowFreebiesCollectRewardAnimationPopupCommand _showFreebiesPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly Func<string,RewardModel, IFreebiesCollectRewardPopupBuilder> _freebiesPopupBuilderFactory;
        /// <summary>
        /// Set only by Initialize and not checked for null, so a play method called before
        /// Initialize fails on the first tile hide.
        /// </summary>
        private ICreditsCoinsTabView _creditsCoinsTabView;

        public CreditsCoinsTabAnimator(
            IShowFreebiesCollectRewardAnimationPopupCommand showFreebiesPopupCommand,
            IOverlayFactory overlayFactory, Func<string, RewardModel, IFreebiesCollectRewardPopupBuilder> freebiesPopupBuilderFactory)
        {
            _showFreebiesPopupCommand = showFreebiesPopupCommand;
            _overlayFactory = overlayFactory;
            _freebiesPopupBuilderFactory = freebiesPopupBuilderFactory;
        }

        public void Initialize(ICreditsCoinsTabView creditsCoinsTabView)
        {
            _creditsCoinsTabView = creditsCoinsTabView;
        }

        public Task PlayFreebieCollectAnimationAsync(string freebieSkin, IFreebieTileView freebieTileView, RewardModel rewardModel, IViewContext viewContext, CancellationToken token)
        {
            return PlayFreebieCollectAnimationInternalAsync(freebieSkin, freebieTileView, rewardModel, viewContext, false, token);
        }

        public Task PlayFreebieCollectVipAnimationAsync(string freebieSkin, IFreebieTileView freebieTileView, RewardModel rewardModel, IViewContext viewContext, CancellationToken token)
        {
            return PlayFreebieCollectAnimationInternalAsync(freebieSkin, freebieTileView, rewardModel, viewContext, true, token);

        }

        /// <summary>
        /// Order of steps: zoom the box, then fly the box while moving its placeholder from the
        /// start to the finish world position over the fly duration, then open it. Next, show the
        /// reward while the box hides, and last, hide the reward. The reward actions are passed as
        /// method groups to LazyAction, so they are not created while the sequence is built.
        /// </summary>
        private static Func<Task> GetFreebieCollectAnimationScenario(IFreebiesCollectRewardAnimationPopup popup, CancellationToken token)
        {
            var animationsSequence = new Sequence(
                popup.BoxView.GetZoomBoxAction(),
                new ParallelInterval(
                    popup.BoxView.GetFlyBoxAction(),
                    ActionHelpers.GetMoveAction(
                        popup.SetBoxPlaceholder,
                        popup.StartBoxFlyingWorldPosition,
                        popup.FinishBoxFlyingWorldPosition,
                        popup.BoxView.GetFlyAnimationDuration())),
                popup.BoxView.GetOpenBoxAction(),
                new ParallelInterval(
                    new LazyAction(popup.GetShowRewardAction),
                    popup.BoxView.GetHideBoxAction()),
                new LazyAction(popup.GetHideRewardAction));

            // The sequence is built at once, but it starts only when the returned delegate is
            // invoked. It is driven by the popup content's frame pulse and stops on the token.
            return () => ActionUtils.StartActionAsync(animationsSequence, popup.Content.GetFramePulse(), token);
        }

        private static Func<Task> GetFreebieCollectVipAnimationScenario(IFreebiesCollectRewardAnimationPopup popup, CancellationToken token)
        {
            // The two control points bend the VIP icon's path to one side of the straight line
            // from the icon's start to its finish.
            var (firstControlPoint, secondControlPoint) = CalculateBezierPositions(popup.StartVipIconWorldPosition, popup.FinishVipIconWorldPosition);

            // The box zoom and fly run alongside a branch that waits an empty interval of 417 and
            // then shows the VIP icon. After that the icon flies and the particles show, then the
            // particles and icon hide while fireworks play and the VIP box opens. The reward is
            // shown and hidden last.
            var animationsSequence = new Sequence(
                new ParallelInterval(
                    new SequenceInterval(
                        popup.BoxView.GetZoomBoxAction(),
                        new ParallelInterval(
                            popup.BoxView.GetFlyBoxAction(),
                            ActionHelpers.GetMoveAction(
                                popup.SetBoxPlaceholder,
                                popup.StartBoxFlyingWorldPosition,
                                popup.FinishBoxFlyingWorldPosition,
                                popup.BoxView.GetFlyAnimationDuration()))),
                    new SequenceInterval(
                        new EmptyIntervalAction(417),
                        popup.VipIconAnimationView.GetShowIconAction())),
                new ParallelInterval(
                    new CubicBezierMoveAction(
                        popup.VipIconAnimationView.Content,
                        popup.VipIconAnimationView.GetFlightAnimationDuration(),
                        popup.StartVipIconWorldPosition,
                        firstControlPoint,
                        secondControlPoint,
                        popup.FinishVipIconWorldPosition),
                    popup.VipIconAnimationView.GetFlyIconAction(),
                    popup.VipIconAnimationView.GetFlyIconAction(),
                    popup.VipIconAnimationView.ParticlesView.GetShowParticlesAction()),
                new ParallelInterval(
                    popup.VipIconAnimationView.ParticlesView.GetHideParticlesAction(),
                    popup.VipIconAnimationView.GetHideIconAction(),
                    popup.BoxView.Firework.GetPlayFireworksAction(),
                    popup.BoxView.GetOpenVipBoxAction()),
                new ParallelInterval(
                    new LazyAction(popup.GetShowRewardAction),
                    popup.BoxView.GetHideVipBoxAction()),
                new LazyAction(popup.GetHideRewardAction));

            return () => ActionUtils.StartActionAsync(animationsSequence, popup.Content.GetFramePulse(), token);
        }

        /// <summary>
        /// Perp is the unit direction from start to finish, rotated a quarter turn. Each control
        /// point is the sum of the two positions, scaled, plus perp times a multiple of the
        /// distance. For example, from (0,0) to (10,0): perp is (0,-1) and the distance is 10. The
        /// first point is (6,0) + (0,14) = (6,14), and the second is (2.5,0) + (0,10) = (2.5,10).
        /// </summary>
        private static (Vector2D firstControlPoint, Vector2D secondControlPoint) CalculateBezierPositions(Vector2D fromPosition, Vector2D toPosition)
        {
            Vector2D Perpendicular()
            {
                var delta = toPosition - fromPosition;
                Vector2D.Normalize(ref delta, ref delta);
                return new Vector2D(delta.Y, -delta.X);
            }

            var perp = Perpendicular();

            var offset = fromPosition - toPosition;
            var distance = Vector2D.Length(ref offset);
            var firstControlPoint = (fromPosition + toPosition) * 0.6f + perp * (distance * -1.4f);
            var secondControlPoint = (fromPosition + toPosition) * 0.25f + perp * -distance;
            return (firstControlPoint, secondControlPoint);
        }

        private async Task PlayFreebieCollectAnimationInternalAsync(string freebieSkin, IFreebieTileView freebieTileView,
            RewardModel rewardModel, IViewContext viewContext, bool isVipAnimation, CancellationToken token)
        {
            IOperationResult<IFreebiesCollectRewardAnimationPopup> popupResult;
            // The spinner overlay is disposed as soon as the build finishes or throws, so it
            // covers only popup construction.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithLightFadeOverlay))
            {
                var builder = _freebiesPopupBuilderFactory(freebieSkin, rewardModel)
                    .AddRewardBox(rewardModel, freebieTileView.CollectRewardPlaceholder, isVipAnimation);

                if (isVipAnimation)
                {
                    builder.AddVipAnimation();
                }

                popupResult = await builder.BuildAsync(token);
            }

            // If the token is cancelled, any completed popup is disposed and the method returns
            // without hiding the tile.
            if (token.IsCancellationRequested)
            {
                popupResult.DisposeIfCompleted();
                return;
            }

            // If the build reports cancellation while the token is not cancelled, the tile is
            // still hidden so it does not stay on screen, and no popup is shown.
            if (popupResult.IsCancelled)
            {
                await _creditsCoinsTabView.TabAnimator.HideTileAsync(freebieTileView, token);
                return;
            }

            var rewardAnimationPopup = popupResult.Result;
            
            // The amount text is set only for rewards whose IsStyleUi check is false.
            if(!rewardModel.IsStyleUi())
            {
                ShowRewardDescriprion(popupResult.Result, rewardModel);
            }
            
            var collectAnimationScenario = isVipAnimation
                ? GetFreebieCollectVipAnimationScenario(rewardAnimationPopup, token)
                : GetFreebieCollectAnimationScenario(rewardAnimationPopup, token);
            
            // The invisible overlay stays up until both tasks finish. After that the overlay is
            // removed and the popup disposed, in the reverse order of the using statements.
            using (rewardAnimationPopup)
            using (_overlayFactory.Show(viewContext, OverlaySettings.InvisibleOverlay))
            {
                // The tile hide and the popup command, which receives the scenario delegate, run
                // concurrently. The method completes only when both have completed.
                await Task.WhenAll(
                    _creditsCoinsTabView.TabAnimator.HideTileAsync(freebieTileView, token),
                    _showFreebiesPopupCommand.ExecuteAsync(rewardAnimationPopup, collectAnimationScenario, viewContext, token));
            }
        }

        /// <summary>
        /// The description from the reward options is preferred. If the options are null or the
        /// description is empty, the amount is used instead; for example, with no options and an
        /// amount of 500, the text is "500".
        /// </summary>
        private void ShowRewardDescriprion(IFreebiesCollectRewardAnimationPopup popup, RewardModel rewardModel)
        {
            var rewardAmountObtained = rewardModel.Options?.Description;
            var rewardAmountText = !string.IsNullOrEmpty(rewardAmountObtained) ? rewardAmountObtained : rewardModel.Amount.ToString();
            popup.SetRewardAmountText(rewardAmountText);
        }
    }
}
