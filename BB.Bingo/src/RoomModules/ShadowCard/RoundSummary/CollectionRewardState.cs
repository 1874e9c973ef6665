/*
 * Plays, one reward at a time, a reveal of each collection item won in the round, followed by its
 * reward fly animation. On entering it runs the base entry, then queues the rewards and asks the
 * reward items factory for a fly reward view for each; any reward the factory refuses is skipped.
 * Each shown item starts as a flat silhouette in the opened card color and is revealed to its real
 * colors. It then flies to its target, and its card is hidden before the next reward begins.
 * Cancellation is checked before and between rewards and is passed into every flow and action.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.City.Models;
using BB.Features.CollectionItems;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Graphics.Effects;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ShadowCard.RoundSummary
{
    internal class CollectionRewardState : RoundSummaryState<ICollectionRewardStateView>
    {
        private readonly Parameters _parameters;
        private readonly IRoundSummaryRewardItemsFactory _rewardItemsFactory;
        private readonly IRoundSummaryRewardsAnimationsFactory _animationFactory;

        public CollectionRewardState(Parameters parameters, IUiFactory uiFactory,
            IRoundSummaryRewardItemsFactory rewardItemsFactory, IRoundSummaryRewardsAnimationsFactory animationFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers) : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _rewardItemsFactory = rewardItemsFactory;
            _animationFactory = animationFactory;
        }

        public override int Order => 70;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // If cancelled during the base entry, no reward is shown, but DoExit still runs, just
            // as after a normal run.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            await ShowCollectionsAsync();
            DoExit();
        }

        private async Task ShowCollectionsAsync()
        {
            // Rewards are awaited one after another, and cancellation is checked only between
            // them. With three rewards and a cancel during the second, the second's flow is left
            // to its own token and the third never starts.
            var collections = _parameters.Rewards.ToQueue();
            while (collections.Count > 0 && !CancellationToken.IsCancellationRequested)
            {
                var collection = collections.Dequeue();
                await ShowCollectionRewardAsync(collection);
            }
        }

        private async Task ShowCollectionRewardAsync(RewardModel reward)
        {
            // The validation parameters carry the context city's id and this state's name as the
            // source. They are handed to the factory together with the item id, the card rect size
            // and the city's collection type.
            var parameters = new CollectionFlyRewardParameters(reward.ItemId, StateView.CollectionRectSize,
                new CollectionItemValidationParameters(RoundSummaryContext.CityInfo.Id, "CollectionRewardState"),
                RoundSummaryContext.CityInfo.CollectionType);
            
            // A refused view ends this reward quietly, and the loop moves on to the next one.
            if (!_rewardItemsFactory.TryCreateCollectionRewardView(parameters, out var rewardView))
            {
                return;
            }
            
            var item = RoundSummaryContext.CityInfo.CollectionItems.GetItemById(reward.ItemId);
            
            // The steps run in order under the state's token: reveal the item, fly the reward from
            // the card, then hide the card. The reward view is disposed only after the whole flow
            // has run.
            var flow = new Flow(CancellationToken, "ShowCollectionFlow");
            await
                flow
                    .WithTask(() => ShowCollectionItemAsync(rewardView, item.Name))
                    .WithTask(() => ShowCollectionRewardAsync(rewardView, reward))
                    .WithTask(() => StateView.HideCollectionCardAsync())
                    .Run();

            rewardView.DisposeIfNotNull();
        }

        /// <summary>
        /// Paints the content black and wraps it in a color-correction node whose offset adds the
        /// given color, so the item draws as a flat silhouette of that color. The bounding rect is
        /// copied so the wrapper can be scaled into the placeholder like the content itself.
        /// </summary>
        private static ColorCorrectionNode ChangeCollectionItemColor(ICollectionFlyRewardView view, Color color)
        {
            view.Content.TransformModel.Color = Color.Black;
            
            var colorCorrectionNode = new ColorCorrectionNode(view.Content.Game, 1)
            {
                ColorCorrectionModel = { ColorOffset = new ColorF(color) },
                RenderStates =
                {
                    Effect =
                        view.Content.Game.RenderSupport.EffectFactory.CreateEffect(
                            VertexColor.InterfaceMask | ColorOffset.InterfaceMask)
                }
            };

            colorCorrectionNode.AddChild(view.Content);
            colorCorrectionNode.BoundingRect = view.Content.BoundingRect;
            return colorCorrectionNode;
        }

        private async Task ShowCollectionItemAsync(ICollectionFlyRewardView viewItem, string name)
        {
            var coloredCollection =
                ChangeCollectionItemColor(viewItem, RoundSummaryConstants.OpenedCardColor);
            var flow = new Flow(CancellationToken, "ShowCollectionItemsFlow");
            // Once the card is shown, the content's own tint goes back to white, while the
            // wrapper's offset still holds the silhouette until the reveal clears it. The empty
            // 550 interval action holds the revealed card before the view item is removed.
            flow.WithTask(() => StateView.ShowCollectionCardAsync(coloredCollection, name))
            .WithVoid(() => viewItem.Content.TransformModel.Color = Color.White)
            .WithTask(() => ShowCollectionRevealAsync(coloredCollection))
            .WithTask(() => ActionUtils.StartActionAsync(new EmptyIntervalAction(550f),
                FramePulse, CancellationToken));
            await flow.Run();
            viewItem.RemoveFromParent();
        }

        private Task ShowCollectionRevealAsync(ColorCorrectionNode coloredCollection)
        {
            // The color change takes half the view's reveal duration, so 800 gives 400. It is
            // started without being awaited, so it runs alongside the view's reveal animation,
            // whose task is returned.
            var colorChangeDuration = StateView.RevealAnimationDurationMs / 2f;
            coloredCollection.ColorCorrectionModel.ColorOffset = new ColorF(Color.Transparent);
            
            ActionUtils.StartAction(
                new ChangeObjectColorAction(coloredCollection, RoundSummaryConstants.OpenedCardColor, Color.White,
                    colorChangeDuration, Color.LinearInterpolation),
                FramePulse);

            return StateView.RevealCollectionCardAsync(coloredCollection);
        }

        private Task ShowCollectionRewardAsync(ICollectionFlyRewardView viewItem, RewardModel reward)
        {
            // The fly animation is built from the reward, the item view, the card rect size and
            // the summary context. It runs on the frame pulse and stops with the state's token.
            return ActionUtils.StartActionAsync(
                _animationFactory.CreateAccruedCollectionFlyAnimation(reward, viewItem,
                    StateView.CollectionRectSize, View, RoundSummaryContext), FramePulse, CancellationToken);
        }
        
        /// <summary>
        /// Adds the current collection tier to the base parameters, which hold the rewards.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly CityTier CurrentCollectionTier;

            public Parameters(IReadOnlyCollection<RewardModel> rewards, CityTier currentCollectionTier) : base(
                rewards)
            {
                CurrentCollectionTier = currentCollectionTier;
            }
        }
    }
}
