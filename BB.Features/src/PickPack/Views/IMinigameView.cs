/*
 * Main pick-pack screen contract: a popup that is also a content view yielding Unit. It raises
 * events for a pack purchase request, which carries the pack id, and for the pack info, rules and
 * album-close buttons. It exposes its components and its pack and stage indicator views keyed by
 * int id. It also offers paired block/unblock and show/hide calls and async transitions for the
 * album, dashboard and packs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Album;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Views.Packs;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.Assets;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views
{
    internal interface IMinigameView : IContentViewWithResult<Unit>, IPopupViewBase
    {
        event Action<int> PackPurchaseRequested;
        event Action PackInfoButtonClicked;
        event Action RulesPageButtonClicked;
        event Action CloseAlbumButtonClicked;
        
        IAlbumComponent Album { get; }
        IFramePulse FramePulse { get; }
        IPickPackTimerCountdownComponent Timer { get; }
        IRewardsComponent EventRewardComponent { get; }
        /// <summary>
        /// The new modifier hides an inherited Balance member, so through this interface Balance is
        /// the pick-pack IBalanceComponent.
        /// </summary>
        new IBalanceComponent Balance  { get; }
        /// <summary>
        /// Both dictionaries are keyed by int id and are read-only to callers; views are added or
        /// removed through the Add and Remove methods.
        /// </summary>
        IReadOnlyDictionary<int, IPackView> Packs { get; }
        IReadOnlyDictionary<int, IStageIndicatorView> StageIndicators { get; }

        AbstractNode PackOpenDestinationNode { get; }

        IPickPackSoundPlayer SoundPlayer { get; }

        AbstractAction GetShowStageIndicatorsAction();

        AbstractAction GetHideStageIndicatorsAction();
        ContainerNode GetPackRevealPlaceholder(int packId);

        void UpdateStageIndicatorsStates(IReadOnlyList<StageModel> stages);

        void SetRoundRibbon(int round);
        /// <summary>
        /// SetRoundRibbon sets the round without waiting, while ShowRoundRibbonAsync returns a Task
        /// to await.
        /// </summary>
        Task ShowRoundRibbonAsync(int round, CancellationToken token);

        void ShowOutOfBalanceTooltip(int packId, int missingPoints);
        /// <summary>
        /// Takes a token but returns void, so a caller cannot await the tooltip.
        /// </summary>
        void ShowInfoTooltip(int duration, CancellationToken token);

        void AddPackView(IPackView packView);
        void RemovePackView(int id);
        void AddStageIndicatorView(int id, IStageIndicatorView widgetView);

        void ShowClickAnimation(int packId);
        void ShowBackButton();
        void HideBackButton();
        
        void BlockStageIndicators();
        void UnblockStageIndicators();

        void BlockControls();
        void UnblockControls();

        void ShowPackScreenButtons();
        void HidePackScreenButtons();

        Task ShowDashboardAsync(CancellationToken token);
        void HideDashboard();

        Task OpenAlbumAsync(CancellationToken token);
        Task CloseAlbumAsync(CancellationToken token);

        /// <summary>
        /// The album opening transition start and the closing transition finish are separate from
        /// OpenAlbumAsync and CloseAlbumAsync.
        /// </summary>
        Task StartAlbumOpeningTransitionAsync(CancellationToken token);
        Task FinishAlbumClosingTransitionAsync(CancellationToken token);

        Task HidePacksAsync(CancellationToken token);
        Task ShowPacksAsync(CancellationToken token);

        void StartPurchase();
        void CompletePurchase();

        /// <summary>
        /// Returns an IDisposable that the caller owns and disposes to end this setting.
        /// </summary>
        IDisposable SetFastForwardManager(IFastForwardManager fastForwardManager);

        void BlockNavigation();
        void UnblockNavigation();
    }
}
