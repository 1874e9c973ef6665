/*
 * Controls the dice meta minigame. It is shown with a view context and showing behavior, played
 * with a cancellation token, and hidden again. It reports what happens through one plain event and
 * several AsyncEvents.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.Models.Rewards;
using BB.UI.ShowingBehavior;
using Core.Utils;
using Facebook.Common;
using AsyncEvent = Facebook.Common.AsyncEvent;

namespace BB.Features.DiceMetaChallange.Minigame
{
    internal interface IDiceMetaMiniGame
    {
        /// <summary>
        /// DiceUsed is a plain Action&lt;int&gt; event, unlike the AsyncEvent members, so its
        /// handlers are not awaited.
        /// </summary>
        event Action<int> DiceUsed;
        AsyncEvent MaintenanceActivated { get; }
        AsyncEvent LastDiceUsed { get; }
        AsyncEvent TutorialActivated { get; }
        /// <summary>
        /// CollectMissionRewards carries the reward models, while MapOpened and
        /// GetMinigameDataTriggered carry the minigame model.
        /// </summary>
        AsyncEvent<IReadOnlyCollection<RewardModel>> CollectMissionRewards { get; }
        AsyncEvent<DiceMetaMinigameModel> MapOpened { get; }
        AsyncEvent<DiceMetaMinigameModel> GetMinigameDataTriggered { get; }
        Task ShowAsync(IViewContext viewContext, IShowingBehavior showingBehavior, CancellationToken token);
        Task HideAsync();
        Task PlayGameAsync(CancellationToken token);
    }
}
