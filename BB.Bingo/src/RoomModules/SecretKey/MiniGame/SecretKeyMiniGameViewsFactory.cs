/*
 * Creates the animation views for Secret Key items. The reward overload loads a reward view and an
 * animation view together through TransactionsFacade.CreateAllOrDisposeAsync. It then sets the
 * animation view's text from the reward description and places the reward view as its icon. The
 * token-only overload loads the animation view from MinigameAnimationsPath and clears its text, so
 * a view given no reward shows no text.
 */
namespace BB.Bingo.RoomModules.SecretKey.MiniGame
{
    using System.Threading;
    using System.Threading.Tasks;
    using Common;
    using MiniGame.Views;
    using UnitOfWork;
    using Utils;
    using Assets;
    using Core;
    using Features.Models.Rewards;
    using Features.Resources;
    using Features.Resources.Remote.Models;
    using Features.Rewards;

    internal class SecretKeyMiniGameViewsFactory : ISecretKeyMiniGameViewsFactory
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly ISecretKeyInfoProvider _secretKeyInfoProvider;
        private readonly ICreateResourceCommand _createResourceCommand;

        public SecretKeyMiniGameViewsFactory(
            IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            ISecretKeyInfoProvider secretKeyInfoProvider,
            ICreateResourceCommand createResourceCommand)
        {
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _secretKeyInfoProvider = secretKeyInfoProvider;
            _createResourceCommand = createResourceCommand;
        }

        /// <summary>
        /// Returns an empty result if the combined creation is cancelled; otherwise the pair is
        /// unpacked in the order the two creators are passed, reward view first.
        /// </summary>
        public async Task<OperationResult<ISecretKeyMiniGameAnimView>> CreateAsync(RewardModel reward, CancellationToken stopToken)
        {
            var createViewResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _rewardViewFactory.CreateAsync(reward, stopToken),
                () => CreateAsync(stopToken),
                stopToken);
            if (createViewResult.IsCancelled)
            {
                return new OperationResult<ISecretKeyMiniGameAnimView>();
            }

            var (rewardView, animView) = createViewResult.Result;
            var textView = GetRewardText(reward);

            animView.SetText(textView);
            animView.SetRewardIcon(rewardView);

            return new OperationResult<ISecretKeyMiniGameAnimView>(animView);
        }

        public async Task<OperationResult<ISecretKeyMiniGameAnimView>> CreateAsync(System.Threading.CancellationToken stopToken)
        {
            var createResult = await _createResourceCommand.ExecuteAsync<ISecretKeyMiniGameAnimView>(_secretKeyInfoProvider.MiniGamePaths.MinigameAnimationsPath, DownloadSettings.Default, stopToken);
            // When the token was cancelled after the load finished, any loaded view is disposed
            // and an empty result is returned, so a view loaded after a stop is not handed out.
            if (stopToken.IsCancellationRequested || createResult.IsCancelled)
            {
                createResult.DisposeIfCompleted();
                return new OperationResult<ISecretKeyMiniGameAnimView>();
            }

            // Starts with empty text; the reward overload then overwrites it with the reward
            // description.
            createResult.Result.SetText(string.Empty);
            return createResult;
        }

        /// <summary>
        /// Uses the description creator's text with an icon, or falls back to the amount's
        /// ToString() when that text is null or empty; for example, an Amount of 50 with no
        /// description yields "50".
        /// </summary>
        private string GetRewardText(RewardModel reward)
        {
            var textView = _rewardDescriptionTextCreator.Create(reward.Type, new Options { Id = reward.ItemId, Amount = reward.Amount, ExpirationTime = reward.Amount }, TextModes.AmountWithIcon);

            if (string.IsNullOrEmpty(textView))
            {
                return reward.Amount.ToString();
            }

            return textView;
        }
    }
}
