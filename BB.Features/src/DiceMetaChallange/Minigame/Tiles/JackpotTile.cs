/*
 * Keeps a running jackpot amount shown on a banner and animates how thrown dice grow it and how
 * landing on the tile pays it out. On show, the amount is seeded from the reward options and the
 * tile subscribes to `OnExtraDiceThrown`, so each extra dice shows one promo sign. After a throw,
 * one sign per thrown dice flies into the jackpot and adds `ParamValue` to the amount, then the
 * banner and tooltip animate. When the pin lands on a tile holding a reward, a big-win animation
 * counts the text from 0 up to the amount and flies reward icons to the hole. The banner is then
 * reset to the base amount. `_jackpotAmount` is the state shared by all these paths.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Animations;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.MovingStrategies;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using Core;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Utils;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal class JackpotTile : TileBase
    {
        /// <summary>
        /// Multiplied by the sign's index to stagger the signs. For example, the sign at index 2
        /// waits 2 × 250 = 500 ms.
        /// </summary>
        private const int PromoSignDelayMs = 250;
        /// <summary>
        /// In the win animation the counter starts 3450 ms in and counts for 1600 ms, so it reaches
        /// the full amount at 5050 ms.
        /// </summary>
        private const int BigRewardTextDelayMs = 3450;
        private const int BigRewardTextAppearingMs = 1600;
        /// <summary>
        /// Number of reward icons flown from the win animation to the hole.
        /// </summary>
        private const int BigWinRewardAnimationCount = 7;

        private const string BigWinSoundId = "sound_mg_reward_jackpot";
        private const string BannerHideSoundId = "sound_mg_blitzpot_banner_hide";
        private const string BannerShowSoundId = "sound_mg_blitzpot_banner_show";
        private const string SignRewardAddSoundId = "sound_mg_blitzpot_reward_add";
        private const string SignRewardFlySoundId = "sound_mg_blitzpot_reward_fly";
        private const string SignRewardShowSoundId = "sound_mg_blitzpot_reward_show";

        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly IDiceMetaMiniGameView _metaMiniGameView;
        private readonly ITilesContext _tilesContext;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;
        private readonly IRewardsAnimator _rewardsAnimator;

        /// <summary>
        /// Starts at 0 unless `JackpotTileAmount` is set. Each promo sign adds `ParamValue` to it,
        /// and `ResetBanner` may set it back to `BaseAmount`.
        /// </summary>
        private int _jackpotAmount;

        public JackpotTile(
            DiceTileModel tileModel,
            IDiceMetaViewsFactory diceMetaViewsFactory,
            IDiceMetaMiniGameView metaMiniGameView,
            ITilesContext tilesContext,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            IDiceMetaSoundPlayer diceMetaSoundPlayer,
            IRewardsAnimator rewardsAnimator)
            : base(tileModel)
        {
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _metaMiniGameView = metaMiniGameView;
            _tilesContext = tilesContext;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
            _rewardsAnimator = rewardsAnimator;
        }

        public override Task OnShowAsync(CancellationToken cancellationToken)
        {
            var bannerOldValue = TileModel.Reward.Options.JackpotTileAmount;
            if (bannerOldValue.HasValue)
            {
                // Without a stored banner value the amount stays at its current value, 0 on a
                // fresh tile.
                _jackpotAmount = bannerOldValue.Value;
            }

            // set start view
            _metaMiniGameView.JackpotBannerView.SetupText(GetJackpotRewardDescription(_jackpotAmount));
            // Each extra-dice throw shows exactly one sign. The handler captures the show-time
            // token, not the token of the step that threw the dice.
            _tilesContext.OnExtraDiceThrown.Fired += () => ShowPromoSignsAsync(1, cancellationToken);

            return base.OnShowAsync(cancellationToken);
        }

        public override async Task OnDiceThrownAsync(DiceMetaMinigameModel minigameModel,
            CancellationToken cancellationToken)
        {
            // The base behaviour runs first; the signs follow only if not cancelled.
            await base.OnDiceThrownAsync(minigameModel, cancellationToken);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // One promo sign per thrown dice: for example, two dice give two signs and add 2 ×
            // `ParamValue` to the jackpot.
            await ShowPromoSignsAsync(minigameModel.ThrownDices.Count, cancellationToken);
        }

        public override async Task OnPinSteppedAsync(DiceMetaMinigameModel minigameModel,
            CancellationToken cancellationToken)
        {
            await base.OnPinSteppedAsync(minigameModel, cancellationToken);

            // Tiles without a reward get no win animation and no banner reset.
            if (!TileModel.ContainsReward || cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // загружаем и показываем анимацию
            var assetRemoteResourceResult = await _diceMetaViewsFactory.CreateJackpotWinAnimViewAsync(cancellationToken);

            if (assetRemoteResourceResult.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                return;
            }

            var bigWinAnimation = assetRemoteResourceResult.Result;

            // The view must be in the banner tree and positioned before its actions are built and
            // started.
            InitializeJackpotWinAnimation(bigWinAnimation);

            var animAction = CreateJackpotWinAnimationAction(cancellationToken, bigWinAnimation);

            _diceMetaSoundPlayer.PlaySound(BigWinSoundId, false, false, false);
            await animAction.StartActionAsync(_metaMiniGameView.FramePulse, cancellationToken);

            // Runs after the whole win sequence, including removal of the win view. The banner
            // text then drops to the base amount if one is configured.
            ResetBanner();
        }

        private Sequence CreateJackpotWinAnimationAction(
            CancellationToken cancellationToken,
            IDiceJackpotWinAnimView bigWinAnimation)
        {
            // The play action runs in parallel with a branch that waits 3450 ms, counts the text
            // from 0 to `_jackpotAmount` in 1600 ms, then starts the fly-out. The fly-out goes
            // through an `async void`, so it is not awaited. The win view is removed once both
            // parallel branches end.
            return new Sequence(
                new Parallel(
                    bigWinAnimation.GetPlayAction(),
                    new Sequence(
                        new EmptyIntervalAction(BigRewardTextDelayMs),
                        new AnimateTextLabelLongValueAction(
                            bigWinAnimation.GetTextNode(),
                            0,
                            _jackpotAmount,
                            BigRewardTextAppearingMs,
                            MathHelper.LinearLongInterpolationDelegate),
                        new FuncAction(() => RunBigWinRewardFlyToHole(bigWinAnimation, cancellationToken)))),
                new FuncAction(() => _metaMiniGameView.JackpotBannerView.RootNode
                    .RemoveChild(bigWinAnimation)));
        }

        private void InitializeJackpotWinAnimation(IDiceJackpotWinAnimView winAnimAnimation)
        {
            _metaMiniGameView.JackpotBannerView.RootNode.AddChild(winAnimAnimation);
            // Matches the counter's starting value of 0, so the text does not jump before counting
            // begins.
            winAnimAnimation.SetRewardText("0");

            // Centres the win view on the banner's reward node by mapping that node's world
            // position into the banner root's local space. The maximum draw order keeps it in
            // front.
            winAnimAnimation.Content.TransformModel.Position = _metaMiniGameView.JackpotBannerView.RootNode
                .CalculateWorldToLocal(_metaMiniGameView.JackpotBannerView.GetBannerRewardNode()
                    .TransformModel.WorldTransform.Position);
            winAnimAnimation.Content.DrawOrder = int.MaxValue;
        }

        /// <summary>
        /// Builds a fly-out of seven reward icons from the win view's reward placeholder to the
        /// hole and plays it. Nothing plays if cancelled while the action is being built.
        /// </summary>
        private async void RunBigWinRewardFlyToHole(IDiceJackpotWinAnimView winAnimAnimation,
            CancellationToken cancellationToken)
        {
            var toHoleFlyoutAction = await _rewardsAnimator.GetToHoleFlyoutActionAsync(
                TileModel.Reward,
                winAnimAnimation.RewardPlaceholder,
                BigWinRewardAnimationCount,
                cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            await toHoleFlyoutAction.StartActionAsync(_metaMiniGameView.FramePulse, cancellationToken);
        }

        /// <summary>
        /// Sign views are requested concurrently, one per dice. On cancellation the method returns
        /// before any sign is added to the scene.
        /// </summary>
        private async Task ShowPromoSignsAsync(int dicesCount, CancellationToken cancellationToken)
        {
            // загружаем и добавляем обертки для дисков
            var dicesLoadTasks = new List<Task<OperationResult<IJackpotDiceSignView>>>();
            for (int i = 0; i < dicesCount; i++)
            {
                dicesLoadTasks.Add(_diceMetaViewsFactory.CreateJackpotDiceSignAsync(cancellationToken));
            }

            var wrappedTasks = dicesLoadTasks.WrapTasksWithFunc();
            var viewsOperation =
                await UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(cancellationToken, wrappedTasks);
            if (viewsOperation.IsCancelled)
            {
                return;
            }

            var actions = new List<AbstractAction>(dicesCount);
            // Flyout actions are built one dice at a time, each awaited in order. A cancellation
            // between them stops before any animation starts.
            for (var currentDiceIndex = 0; currentDiceIndex < dicesCount; currentDiceIndex++)
            {
                var action = await AddActionForThrowingDiceAsync(viewsOperation, currentDiceIndex, dicesCount, cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                actions.Add(action);
            }

            // The old per-dice value is scaled by the dice count. For example, `OldParamValue` 100
            // with 3 dice gives 300. With no old value it stays null, which yields empty tooltip
            // text.
            var oldAmount = TileModel.OldParamValue.HasValue
                ? (long) TileModel.OldParamValue.Value * dicesCount
                : (long?) null;

            var oldAmountText = GetJackpotRewardDescription(oldAmount);

            // jackpot tooltip
            _metaMiniGameView.JackpotTooltipView.SetAmount(
                GetJackpotRewardDescription(TileModel.ParamValue * dicesCount),
                oldAmountText);

            // All sign actions start together and are staggered only by their own delays. After
            // the last one finishes, the banner moves, the tooltip shows with the show sound, then
            // hides with the hide sound.
            await new Sequence(
                // анимация подлетания табличек на jackpot
                new Parallel(actions),

                // баннер выходит
                _metaMiniGameView.JackpotBannerView.GetToFinishAction(),
                new FuncAction(() => _diceMetaSoundPlayer.PlaySound(BannerShowSoundId, false, false, false)),
                _metaMiniGameView.JackpotTooltipView.Play(),
                new FuncAction(() => _diceMetaSoundPlayer.PlaySound(BannerHideSoundId, false, false, false)),
                _metaMiniGameView.JackpotTooltipView.Hide()
            ).StartActionAsync(_metaMiniGameView.FramePulse, cancellationToken);
        }

        private void ResetBanner()
        {
            // When `BaseAmount` is absent the accumulated amount is kept and only the text is
            // refreshed.
            var reward = TileModel.Reward;
            if (reward.Options.BaseAmount.HasValue)
            {
                _jackpotAmount = reward.Options.BaseAmount.Value;
            }

            _metaMiniGameView.JackpotBannerView.SetupText(GetJackpotRewardDescription(_jackpotAmount));
        }

        private async Task<AbstractAction> AddActionForThrowingDiceAsync(OperationResult<IJackpotDiceSignView[]> viewsOperation, int currentDiceIndex, int dicesCount, CancellationToken cancellationToken)
        {
            // Views are taken by index, so the result array must hold at least `dicesCount`
            // entries.
            var signView = viewsOperation.Result[currentDiceIndex];

            // add dice and setup
            _metaMiniGameView.ThrowableDicesRoot.AddChild(signView);
            // Uses the throw point's local position as-is, which puts sign i where dice i of
            // `dicesCount` lands.
            signView.Content.TransformModel.Position = _metaMiniGameView
                .GetThrowFinalPoint(currentDiceIndex, dicesCount).TransformModel.Position;

            // The old text is null when there is no `OldParamValue`.
            signView.SetText(TileModel.ParamValue.ToString(), TileModel.OldParamValue?.ToString());

            var getToJackpotFlyoutActionTask = _rewardsAnimator.GetToJackpotFlyoutActionAsync(
                TileModel.Reward,
                signView.GetRewardPlaceholder(),
                1,
                cancellationToken);

            var getToJackpotFlyoutResult = await getToJackpotFlyoutActionTask;

            if (cancellationToken.IsCancellationRequested)
            {
                // Returns an empty action so the caller still receives a value, although the
                // caller stops on cancellation anyway.
                return EmptyAction.Instance;
            }

            // Per sign: wait its stagger, bring it to the front, play the show sound and show it.
            // Then fly one reward icon to the jackpot while hiding the sign. Finally raise the
            // jackpot value with the add sound.
            return new Sequence(
                new EmptyIntervalAction(PromoSignDelayMs * currentDiceIndex),
                new FuncAction(() => signView.Content.DrawOrder = int.MaxValue),
                new FuncAction(() => _diceMetaSoundPlayer.PlaySound(SignRewardShowSoundId, false, false, true)),
                signView.GetShowSignAction(),
                new Parallel(
                    getToJackpotFlyoutResult,
                    signView.GetHideSignAction(),
                    new FuncAction(() => _diceMetaSoundPlayer.PlaySound(SignRewardFlySoundId, false, false, true))),
                new Parallel(
                    GetIncreaseJackpotValueAction(),
                    new FuncAction(() => _diceMetaSoundPlayer.PlaySound(SignRewardAddSoundId, false, false, true))));
        }

        /// <summary>
        /// Each call adds one `ParamValue` when it runs, not when it is built. For example, 1000
        /// with `ParamValue` 50 and three signs ends at 1150. The text is updated before the banner
        /// animates to default and then to its add state.
        /// </summary>
        private AbstractAction GetIncreaseJackpotValueAction()
        {
            return new Sequence(
                new FuncAction(() => _jackpotAmount += TileModel.ParamValue),
                new FuncAction(() => _metaMiniGameView.JackpotBannerView
                    .SetupText(GetJackpotRewardDescription(_jackpotAmount))),
                _metaMiniGameView.JackpotBannerView.GetToDefaultAction(),
                _metaMiniGameView.JackpotBannerView.GetToAddAction());
        }

        /// <summary>
        /// A null amount gives an empty string; any value is described as a credits reward.
        /// </summary>
        private string GetJackpotRewardDescription(long? amount) =>
            amount.HasValue ? _rewardDescriptionTextCreator.Create(RewardType.Credits,
                new Options
                {
                    Amount = amount.Value,
                    ExpirationTime = amount.Value
                }) : string.Empty;
    }
}
