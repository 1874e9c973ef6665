/*
 * Builds the animation chains that play when round rewards are shown on a round summary view. Most
 * chains fly a temporary reward view from a start point to the reward's component, dispose that
 * view, run an accrual step, then wait ShowingRewardsDelayMs. CreateAccuredFlyRewardAnimation
 * picks the chain for each reward type. TryCreateAccruedRewardAnimation supplies the accrual step,
 * which updates the on-screen value and the context's SummaryViewInfo.
 * CreateAccuredFlyRewardsAnimationsAsync builds one chain per reward and merges all ChefIngredient
 * rewards into a single chain whose view is loaded asynchronously. Several builders move the
 * view's shared AnnounceRewardAnimationObject while building, not when the action runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using XLog;
using Core;
using BB.Assets;
using BB.Bingo.Common.Actions;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.VipXp.RoundSummary.Views;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary;
using BB.Features.CollectionItems;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.RoundResults.Actions;
using BB.Features.RoundResults.View.Components;
using BB.Features.User.Inventory.Levels;
using BB.Logging;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using Monosyne.Utils;
using BB.Features.Chef.External.RoomModule.RoundSummary.Views;
using Monosyne.Components;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
	public class RoundSummaryRewardsAnimationsFactory : IRoundSummaryRewardsAnimationsFactory
	{
		#region Nodes
		/// <summary>
		/// State names passed to ChangeStateAndWait on the view's AnnounceRewardAnimationObject.
		/// </summary>
		private const string ShowState = "show";
		private const string HideState = "hide";
		private const string StaticState = "static";
		#endregion

		private readonly IBingoRoomSoundsPlayer _soundPlayer;
		private readonly ILevelInfoRepository _levelRepository;
		private readonly IRoundSummaryRewardItemsFactory _rewardItemsFactory;
		private readonly IWheelOfOffersProgressAnimator _wheelOfOffersProgressAnimator;
		private readonly IRewardViewFactory _rewardViewFactory;
		private readonly IStarsProgressAnimationFactory _starsProgressAnimationFactory;
		
		/// <summary>
		/// Logs a warning when a reward has no accrual step, an error for reward types the view
		/// factory can't show, and info when the ingredient view load is cancelled.
		/// </summary>
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(RoundSummaryRewardsAnimationsFactory), LogCategory.Bingo);
		
		#region Constructor
		
		public RoundSummaryRewardsAnimationsFactory(IBingoRoomSoundsPlayer soundPlayer,
			ILevelInfoRepository levelRepository,
			IRoundSummaryRewardItemsFactory rewardItemsFactory,
			IWheelOfOffersProgressAnimator wheelOfOffersProgressAnimator,
			IRewardViewFactory rewardViewFactory, IStarsProgressAnimationFactory starsProgressAnimationFactory)
		{
			_soundPlayer = soundPlayer;
			_levelRepository = levelRepository;
			_rewardItemsFactory = rewardItemsFactory;
			_wheelOfOffersProgressAnimator = wheelOfOffersProgressAnimator;
			_rewardViewFactory = rewardViewFactory;
			_starsProgressAnimationFactory = starsProgressAnimationFactory;
		}
		
		#endregion

		#region Create animation
		
		/// <summary>
		/// Flies a double-reward view from the reward's announce point to its component's
		/// RewardPosition. The steps run as fly, dispose, accrual, then the showing delay. Scaling
		/// by DoubleRewardScaleCoef is forced only for the large variant.
		/// </summary>
		public AbstractAction CreateDoubleAccuredFlyAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, bool isSmall)
		{
			var announceFromPoint = view.GetRewardAnnouncePoint(reward.Type);
			var toPoint = view.GetComponent(reward.Type).RewardPosition;
			var params1 = RoundSummaryAnimationsUtils.GetAccrueRewardsFlyParams(announceFromPoint, toPoint, view, reward.Type, true);
			// When isSmall is true, params1 keeps whatever scale settings
			// GetAccrueRewardsFlyParams returned.
			if (!isSmall)
			{
				params1.Scale = true;
				params1.ScaleCoeff = RoundSummaryConstants.DoubleRewardScaleCoef;
			}
			var component = view.GetComponent(reward.Type);
			var rewardView = _rewardItemsFactory.CreateDoubleRewardView(isSmall);
			var animationAction = new DoubleFlyAction(rewardView, component, view, _soundPlayer, params1);
			var accurAction = CreateAccuredRewardAnimation(reward, view, context);
			var wait = new EmptyIntervalAction(RoundSummaryConstants.ShowingRewardsDelayMs);
			// Disposal follows the fly action, so the temporary view lives for the whole flight
			// and is freed before the accrual step starts.
			var dispose = new FuncIntervalAction(() => rewardView.Dispose());
			return new Sequence(animationAction, dispose, accurAction, wait);
		}
		
		/// <summary>
		/// Same chain as the double reward, but it always scales by RankRewardScaleCoef and flies a
		/// view built for the given rank with WinBlinkFlyAction.
		/// </summary>
		public AbstractAction CreateRankFlyRewardAnimation(RewardModel reward, int rank, IRoundSummaryView view, RoundSummaryContext context)
		{
			var announceFromPoint = view.GetRewardAnnouncePoint(reward.Type);
			var toPoint = view.GetComponent(reward.Type).RewardPosition;
			var params1 = RoundSummaryAnimationsUtils.GetAccrueRewardsFlyParams(announceFromPoint, toPoint, view, reward.Type, true);
			params1.Scale = true;
			params1.ScaleCoeff = RoundSummaryConstants.RankRewardScaleCoef;
			var component = view.GetComponent(reward.Type);
			var rewardView = _rewardItemsFactory.CreateRankRewardView(rank);
			var animationAction = new WinBlinkFlyAction(rewardView, component, view, _soundPlayer, params1);
			var accurAction = CreateAccuredRewardAnimation(reward, view, context);
			var wait = new EmptyIntervalAction(RoundSummaryConstants.ShowingRewardsDelayMs);
			var dispose = new FuncIntervalAction(() => rewardView.Dispose());
			return new Sequence(animationAction, dispose, accurAction, wait);
		}
		
		/// <summary>
		/// Non-ingredient rewards keep their input order, and at most one ingredient action is
		/// appended at the end. For example, [Coins, ChefIngredient, Xp, ChefIngredient] gives
		/// [coins chain, xp chain, one ingredient chain]. An empty input gives an empty list.
		/// </summary>
		public async Task<IReadOnlyList<AbstractAction>> CreateAccuredFlyRewardsAnimationsAsync(
			IReadOnlyList<RewardModel> rewards, IRoundSummaryView view, RoundSummaryContext context,
			CancellationToken cancellationToken, bool announce = true)
		{
			var resultActions = rewards
				.Where(reward => reward.Type != RewardType.ChefIngredient)
				.Select(reward => CreateAccuredFlyRewardAnimation(reward, view, context, announce))
				.ToList();

			var ingredientRewards = rewards.Where(reward => reward.Type == RewardType.ChefIngredient).ToList();
			if (ingredientRewards.Any())
			{
				// Awaited only when ingredient rewards exist, so a list without them completes
				// without waiting on any load.
				var chefIngredientsAnimation = await CreateAccruedIngredientsFlyAnimationAsync(ingredientRewards, view, cancellationToken);
				resultActions.Add(chefIngredientsAnimation);
			}

			return resultActions;
		}

		/// <summary>
		/// Dispatches by reward type. Xp never announces, whatever the announce argument is.
		/// Powerups and RoomPoints ignore it. RoomPoints animate only when city progress is
		/// available. Any other type, including a ChefIngredient passed here directly, goes to the
		/// default path.
		/// </summary>
		public AbstractAction CreateAccuredFlyRewardAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, bool announce = true)
		{
			switch (reward.Type)
			{
				case RewardType.Collection:
				case RewardType.CollectionsDrop:
					var size = view.CollectionsTableComponent.CollectionViewSize;
					return CreateAccruedCollectionFlyAnimation(reward, size, view, context, announce);
				case RewardType.Credits:
				case RewardType.Coins:
					return CreateCurrencyAccuredFlyAnimation(reward, view, context, announce);
				case RewardType.Powerups:
					return CreatePowerupsFlyAnimation(reward, view, context);
				case RewardType.Xp:
					return CreateCurrencyAccuredFlyAnimation(reward, view, context, false);
				case RewardType.RoomPoints:
					return CreateRoomPointAccuredFlyAnimation(reward, view, context);
				default:
					return CreateDefaultAccuredFlyAnimation(reward, view, context);
			}
		}

		/// <summary>
		/// Takes an already created collection view and doesn't dispose it; the private overload
		/// below does. The chain is an optional announce, the card flight, the landing action,
		/// accrual run in parallel with any stars-progress animation, and the showing delay.
		/// </summary>
		public AbstractAction CreateAccruedCollectionFlyAnimation(RewardModel reward, ICollectionFlyRewardView collectionFlyRewardView, Size size, IRoundSummaryView view, RoundSummaryContext context, bool announce)
		{
			var resultActions = new List<AbstractAction>();
			//анимация вылета карточки, если это карционка
			if(announce)
				resultActions.Add(CreateAnounceCollectionAnimation(collectionFlyRewardView, view));
			
			var toPoint = view.CollectionsTableComponent.GetItemTargetPosition(reward.ItemId);
			var announceFromPoint = view.GetFlyRewardStartPoint(RewardType.Collection);
			//анимация вылета карточки из коллекционки
			
			var movementParams = new List<MovementParams>()
			{
				RoundSummaryAnimationsUtils.GetCollectionRewardsFlyParams(announceFromPoint, toPoint, reward.ItemId, view, size)
			};
			//анимация вылета сердечка из карточки
			AbstractAction heartLandingAction = new EmptyIntervalAction(0);
			// A second movement leg and a real landing action are used only when both the context
			// and the per-item progress info report availability. Otherwise the card has one leg
			// and the landing step is a zero-length empty action.
			if (context.WooProgressInfo.IsAvailable)
			{
				var progressInfo = _wheelOfOffersProgressAnimator
					.GetProgressForItem(reward.ItemId, context.CityInfo.Id, view, toPoint);
				if (progressInfo.IsAvailable)
				{
					movementParams.Add(progressInfo.MoveToProgressParams);
					heartLandingAction = progressInfo.FlyToProgressAction;
				}
			}

			AbstractAction additionalRewardAnimation = new EmptyIntervalAction(0);
			// Stays true unless a stars-progress animation was created; CollectionFlyAction
			// receives it as its last argument.
			var isWooProgressAnimation = true;
			if (_starsProgressAnimationFactory.TryCreate(reward.ItemId, context, view, out var starsProgressAnimation))
			{
				additionalRewardAnimation = starsProgressAnimation;
				isWooProgressAnimation = false;
			}
			
			var animationAction = new CollectionFlyAction(collectionFlyRewardView, view, _soundPlayer, movementParams.ToArray(), context.CityInfo.CollectionType, isWooProgressAnimation);
			resultActions.Add(animationAction);
			resultActions.Add(heartLandingAction);
			resultActions.Add(
				new Parallel(CreateAccuredRewardAnimation(reward, view, context), additionalRewardAnimation));
			resultActions.Add(new EmptyIntervalAction(RoundSummaryConstants.ShowingRewardsDelayMs));

			return new Sequence(resultActions);
		}

		/// <summary>
		/// Returns true with the accrual step for Xp, RoomPoints, Credits, Coins, Powerups and
		/// Collection. Any other type, such as CollectionsDrop or ChefIngredient, gets
		/// EmptyAction.Instance and false. Powerups share the currency tween.
		/// </summary>
		public bool TryCreateAccruedRewardAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, out AbstractAction action)
		{
			switch (reward.Type)
			{
				case RewardType.Xp:
					action = CreateIncreaseXpAnimation(reward, view, context);
					return true;
				case RewardType.RoomPoints:
					action = CreateIncreaseRoomPointsAnimation(reward, view, context);
					return true;
				case RewardType.Credits:
				case RewardType.Coins:
				case RewardType.Powerups:
					action = CreateIncreaseCurrencyAnimation(reward, view, context);
					return true;
				case RewardType.Collection:
					action = CreateIncreaseCollectionAnimation(reward, view, context);
					return true;
				default:
					action = EmptyAction.Instance;
					return false;
			}
		}

		/// <summary>
		/// Never returns null: on a missing accrual step it logs a warning and returns
		/// EmptyAction.Instance, so callers can put the result in their sequences unconditionally.
		/// </summary>
		public AbstractAction CreateAccuredRewardAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context)
		{
			if (!TryCreateAccruedRewardAnimation(reward, view, context, out var action))
			{
				var message = $"Can't make animation for reward with id: {reward.Type}";
				Log.Warn(message);
			}
			return action;
		}
		
		/// <summary>
		/// The announce, when requested, flies from the announce point to GetFlyRewardStartPoint,
		/// and the accrual flight starts from fromPoint. Callers that pass that same start point
		/// get one continuous path.
		/// </summary>
		public AbstractAction CreateCurrencyAccuredFlyAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, bool announce, Vector2D fromPoint)
		{
			var actions = new List<AbstractAction>();
			if (announce)
			{
				actions.Add(CreateAnounceCurrencyAnimation(reward, view));
			}
			var component = view.GetComponent(reward.Type);
			var params1 = RoundSummaryAnimationsUtils.GetAccrueRewardsFlyParams(fromPoint, component.RewardPosition, view, reward.Type, true);
			var rewardView = _rewardItemsFactory.CreateCurrencyRewardView(reward.Type);
			actions.Add(new WinBlinkFlyAction(rewardView, component, view, _soundPlayer, params1));
			actions.Add(new FuncIntervalAction(() => rewardView.Dispose()));
			actions.Add(CreateAccuredRewardAnimation(reward, view, context));
			actions.Add(new EmptyIntervalAction(RoundSummaryConstants.ShowingRewardsDelayMs));
			return new Sequence(actions);
		}

		/// <summary>
		/// The caller supplies the VIP XP view and keeps ownership of it; unlike the currency
		/// chain, no dispose step is added. The fly params are built without the extra true flag
		/// that the other accrual flights pass.
		/// </summary>
		public AbstractAction CreateVipXpAccruedFlyAnimation(RewardModel reward, IVipXpFlyRewardView rewardView,
			IRoundSummaryView view, RoundSummaryContext context, Vector2D fromPoint)
		{
			var actions = new List<AbstractAction>();
			var component = view.GetComponent(reward.Type);
			var movementParams =
				RoundSummaryAnimationsUtils.GetAccrueRewardsFlyParams(fromPoint, component.RewardPosition, view,
					reward.Type);
			actions.Add(new VipXpRewardFlyAction(rewardView, view, _soundPlayer, movementParams));
			actions.Add(CreateAccuredRewardAnimation(reward, view, context));
			actions.Add(new EmptyIntervalAction(RoundSummaryConstants.ShowingRewardsDelayMs));
			return new Sequence(actions);
		}

		/// <summary>
		/// Positions the shared announce object at the collection fly start point, converted into
		/// view.Content's local space. It resizes the reward view when the view reports a
		/// collection size, and keeps the reward view attached only while its won animation plays.
		/// </summary>
		private static AbstractAction CreateAnounceCollectionAnimation( ICollectionFlyRewardView rewardView, IRoundSummaryView view)
		{
			var animObject = view.AnnounceRewardAnimationObject;
			var fromPoint = view.GetFlyRewardStartPoint(RewardType.Collection);
			var localFromPoint = view.Content.CalculateWorldToLocal(fromPoint);
			// Set while building, so a later builder that moves the same object overrides this
			// position before the action runs.
			animObject.TransformModel.Position = localFromPoint;
			
			if (view.TryGetCollectionSize(out var size))
			{
				rewardView.Scale(size);
			}
			
			return new SequenceInterval(
				animObject.ChangeStateAndWait(StaticState),
				new FuncIntervalAction(() => { animObject.AddChild(rewardView); }),
				rewardView.GetWonAnimation(),
				new FuncIntervalAction(() => { animObject.RemoveChild(rewardView); })
			);
		}

		/// <summary>
		/// The added amount is capped at the progress's PointsRemainder. For example, a remainder
		/// of 30 with a reward of 50 adds 30, while a reward of 20 adds 20. The same capped value
		/// goes to both the tween and SummaryViewInfo.
		/// </summary>
		private static AbstractAction CreateIncreaseRoomPointsAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context)
		{
			// The tween is handed to ActionUtils.StartAction on the content's frame pulse rather
			// than placed as a step of the returned sequence.
			var pulse = view.Content.GetFramePulse();
			var amountToAdd = Math.Min(context.CityProgressInfo.CurrentProgress.PointsRemainder, reward.Amount);

			return new Sequence(
				new FuncAction(() => ActionUtils.StartAction(
					new IncreaseRoomXpAction(
						amountToAdd,
						context.CityProgressInfo.CurrentProgress,
						view),
					pulse)),
				new FuncAction(() => context.SummaryViewInfo.IncreaseValueForRewardWithType(reward.Type, amountToAdd))
			);
		}

		/// <summary>
		/// Tweens the shown value by the full reward amount and then records the full reward in
		/// SummaryViewInfo; there is no cap as with room points.
		/// </summary>
		private static AbstractAction CreateIncreaseCurrencyAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context)
		{
			var pulse = view.Content.GetFramePulse();

			return new Sequence(
				new FuncAction(() => ActionUtils.StartAction(new RewardTextTweenAction(reward.Type, reward.Amount, context.SummaryViewInfo, view), pulse)),
				new FuncAction(() => context.SummaryViewInfo.IncreaseValueForReward(reward))
			);
		}

		/// <summary>
		/// Marks the item as won in the collections table with the reward amount, then records the
		/// reward in SummaryViewInfo; nothing is tweened.
		/// </summary>
		private static AbstractAction CreateIncreaseCollectionAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context)
		{
			return new Sequence(
				new FuncAction(() => { view.CollectionsTableComponent.MarkWonItem(reward.ItemId, reward.Amount); }),
				new FuncAction(() => context.SummaryViewInfo.IncreaseValueForReward(reward))
			);
		}

		/// <summary>
		/// Flies a combined currency-and-amount view from the announce point to the fly start
		/// point, where the accrual flight begins. The wrapper is disposed once the flight ends.
		/// Subclasses may override this step.
		/// </summary>
		protected virtual AbstractAction CreateAnounceCurrencyAnimation(RewardModel reward, IRoundSummaryView view)
		{
			var fromPoint = view.GetRewardAnnouncePoint(reward.Type);
			var toPoint = view.GetFlyRewardStartPoint(reward.Type);
			var params1 = RoundSummaryAnimationsUtils.GetAnnounceRewardsFlyParams(fromPoint, toPoint, view, reward.Type);
			var rewardView = _rewardItemsFactory.CreateCurrencyRewardView(reward.Type);
			var amountView = _rewardItemsFactory.CreateRewardAmountView();
			amountView.SetAmount(reward.Amount);
			var amountWrapper = new AnounceFlyRewardViewWrapper(rewardView, amountView);
			var action = new AnnounceCurrencyFlyAction(reward.Type, amountWrapper, view, _soundPlayer, params1);
			var dispose = new FuncIntervalAction(() => amountWrapper.Dispose());
			return new Sequence(action, dispose);
		}
		
		
		/// <summary>
		/// Loads one combined view for all the ingredient rewards. On a cancelled load, nothing is
		/// added to the view and EmptyAction.Instance is returned. Otherwise the fly view is
		/// attached to the view right away, at build time, and is removed and disposed only by the
		/// final step.
		/// </summary>
		private async Task<AbstractAction> CreateAccruedIngredientsFlyAnimationAsync(IReadOnlyList<RewardModel> rewards,
			IRoundSummaryView view,
			CancellationToken cancellationToken)
		{
			var result = await _rewardItemsFactory.CreateChefIngredientRewardViewAsync(rewards, cancellationToken);
			if (result.IsCancelled)
			{
				Log.Info("CreateAccruedIngredientsFlyAnimationAsync could not load resources");
				return EmptyAction.Instance;
			}

			var flyView = result.Result;
			view.AddChild(flyView);

			var fromPoint = view.GetRewardAnnouncePoint(RewardType.ChefIngredient);

			flyView.Content.TransformModel.Position = view.Content.CalculateWorldToLocal(fromPoint);
			// int.MaxValue keeps the ingredient view drawn above every other child of the view.
			flyView.Content.DrawOrder = int.MaxValue;

			// Copies the view's time scale once, so a view running at double speed also runs this
			// animation at double speed. Later changes to the view's scale aren't followed.
			flyView.Content.GetFramePulse().TimeScale = view.Content.GetFramePulse().TimeScale;

			return new Sequence(
				flyView.Appear(),
				flyView.Hide(),
				new FuncIntervalAction(() => view.RemoveChild(flyView, ComponentRemoveMode.Dispose)));
		}

		
		
		/// <summary>
		/// Convenience overload that starts the accrual flight at the reward type's fly start
		/// point.
		/// </summary>
		private AbstractAction CreateCurrencyAccuredFlyAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, bool announce)
		{
			return CreateCurrencyAccuredFlyAnimation(reward, view, context, announce, view.GetFlyRewardStartPoint(reward.Type));
		}

		/// <summary>
		/// Plays the announce object's show state with the powerup view placed in its placeholder,
		/// then restarts the state machine and removes and disposes the view. It then runs the
		/// currency flight without a second announce.
		/// </summary>
		private AbstractAction CreatePowerupsFlyAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context)
		{
			var rewardView = _rewardItemsFactory.CreateCurrencyRewardView(reward.Type);
			
			var animObject = view.AnnounceRewardAnimationObject;
			var fromPoint = view.GetFlyRewardStartPoint(reward.Type);
			var localFromPoint = view.Content.CalculateWorldToLocal(fromPoint);
			animObject.TransformModel.Position = localFromPoint;
			ContainerNode animPlaceholder = animObject["item_ph"];

			return new Sequence(
				new FuncIntervalAction(() => animPlaceholder.AddWithScaling(rewardView, StretchMode.Independent)),
				animObject.ChangeStateAndWait(ShowState),
				new FuncIntervalAction(animObject.RestartStateMachine),
				new FuncIntervalAction(() => animPlaceholder.RemoveChild(rewardView, ComponentRemoveMode.Dispose)),
				CreateCurrencyAccuredFlyAnimation(reward, view, context, false));
		}

		/// <summary>
		/// Without available city progress, this returns a zero-length empty action, so neither the
		/// flight nor the room-point accrual happens.
		/// </summary>
		private AbstractAction CreateRoomPointAccuredFlyAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context)
		{
			if (context.CityProgressInfo.IsAvaliable)
			{
				return CreateCurrencyAccuredFlyAnimation(reward, view, context, false);
			}

			return new EmptyIntervalAction(0);
		}

		/// <summary>
		/// Handles types with no dedicated chain through the generic reward view factory. The
		/// announce object always starts from the Collection fly start point and plays show and
		/// then hide. After the delay, the reward is recorded in SummaryViewInfo directly instead
		/// of through TryCreateAccruedRewardAnimation. Unsupported rewards log an error and produce
		/// a zero-length empty action.
		/// </summary>
		private AbstractAction CreateDefaultAccuredFlyAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context)
		{
			if(!_rewardViewFactory.IsSupported(reward)) 
			{
				Log.Error($"Not supported reward type[{reward.Type}]");
				return new EmptyIntervalAction(0);
			}
			var rewardView = _rewardViewFactory.Create(reward);
			
			var animObject = view.AnnounceRewardAnimationObject;
			var fromPoint = view.GetFlyRewardStartPoint(RewardType.Collection);
			var localFromPoint = view.Content.CalculateWorldToLocal(fromPoint);
			animObject.TransformModel.Position = localFromPoint;
			ContainerNode animPlaceholder = animObject["item_ph"];

			return new SequenceInterval(
				new FuncIntervalAction(() =>
					animPlaceholder.AddWithScaling(rewardView, StretchMode.Independent)),
				animObject.ChangeStateAndWait(ShowState),
				animObject.ChangeStateAndWait(HideState),
				new FuncIntervalAction(() => animPlaceholder.RemoveChild(rewardView, ComponentRemoveMode.Dispose)),
				new EmptyIntervalAction(RoundSummaryConstants.ShowingRewardsDelayMs),
				new FuncIntervalAction(() => context.SummaryViewInfo.IncreaseValueForReward(reward)));
		}

		/// <summary>
		/// Builds a framed collection view validated against the current city. If it can't be
		/// created, the whole reward becomes a zero-length empty action. Otherwise this overload
		/// owns the view and disposes it after the full chain ends.
		/// </summary>
		private AbstractAction CreateAccruedCollectionFlyAnimation(RewardModel reward, Size size, IRoundSummaryView view, RoundSummaryContext context, bool announce)
		{
			var parameters =
				new CollectionFlyRewardParameters(reward.ItemId, size,
					new CollectionItemValidationParameters(context.CityInfo.Id, nameof(RoundSummaryRewardsAnimationsFactory)), context.CityInfo.CollectionType)
					.WithFrame();
			if (!_rewardItemsFactory.TryCreateCollectionRewardView(parameters, out var rewardView))
			{
				return new EmptyIntervalAction(0);
			}
			var result = CreateAccruedCollectionFlyAnimation(reward, rewardView, size, view, context, announce);
			var dispose = new FuncAction(() => rewardView.Dispose());
			return new Sequence(result, dispose);
		}

		/// <summary>
		/// Xp accrual passes the amount and whether the reward counts as VIP XP, together with the
		/// level repository and the sound player.
		/// </summary>
		private AbstractAction CreateIncreaseXpAnimation(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context)
		{
			return new IncreaseXpAction(
				new XpProgressInfo(reward.Amount, reward.IsVipXpReward()),
				context.SummaryViewInfo,
				view,
				_levelRepository,
				_soundPlayer);
		}
		#endregion
	}
}
