/*
 * Base class for tutorial event handlers, which share one event type and filter by name. Each
 * handler gets every PvpTutorialEvent and compares the event's name with its own EventName. It
 * runs HandleInternalAsync only on a match; otherwise it returns a completed task. Subclasses
 * reach the tutorial view, the current tutorial model, the playback timer and the input-blocking
 * manager through the members given here.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.EventBus.Handlers;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;
using BB.Features.Pvp.Duel.Modules.Tutorial.Views;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers
{
    internal abstract class PvpTutorialEventHandlerBase : IPvpTutorialEventHandler
    {
        private readonly IPvpDuelViewHolder<IPvpTutorialView> _tutorialViewHolder;
        private readonly IPvpTutorialInfoProvider _infoProvider;

        protected abstract string EventName { get; }
        
        /// <summary>
        /// Both properties read through the holder or provider on every access, so a subclass sees
        /// whatever view and model they hold at that moment.
        /// </summary>
        protected IPvpTutorialView TutorialView => _tutorialViewHolder.View;
        protected PvpTutorialModel TutorialModel => _infoProvider.Tutorial;
        protected PvpUserInputBlockingManager UserInputBlockingManager { get; }
        
        protected PvpTutorialEventHandlerBase(PvpUserInputBlockingManager userInputBlockingManager,
            IPvpDuelViewHolder<IPvpTutorialView> tutorialViewHolder, IPvpTutorialInfoProvider infoProvider,
            IPvpPlaybackTimer playbackTimer)
        {
            UserInputBlockingManager = userInputBlockingManager;
            PlaybackTimer = playbackTimer;
            _tutorialViewHolder = tutorialViewHolder;
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// Never assigned, so Priority is always 0 for every handler.
        /// </summary>
        public int Priority { get; }
        public IPvpPlaybackTimer PlaybackTimer { get; }

        public Task HandleAsync(PvpTutorialEvent e, CancellationToken token)
        {
            // The string comparison is ordinal and case-sensitive: "checkbingopattern" would not
            // match "CheckBingoPattern".
            if (EventName != e.EventName)
            {
                return Task.CompletedTask;
            }
            return HandleInternalAsync(token);
        }
        
        protected abstract Task HandleInternalAsync(CancellationToken token);

        /// <summary>
        /// A non-null argument that is not a PvpTutorialEvent throws InvalidCastException. A null
        /// argument passes the cast and then fails on e.EventName.
        /// </summary>
        public Task HandleAsync(object e, CancellationToken token)
        {
            return HandleAsync((PvpTutorialEvent) e, token);
        }
    }
}
