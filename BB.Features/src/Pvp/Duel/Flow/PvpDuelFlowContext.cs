/*
 * Read-only bundle handed to duel flow steps, holding the base controller, duel view and minigame
 * popup view fixed at construction.
 */
using BB.Controllers;
using BB.Features.Pvp.Core.Views;
using BB.Features.Pvp.Duel.Views;

namespace BB.Features.Pvp.Duel.Flow {
    internal class PvpDuelFlowContext {
        public PvpDuelFlowContext(ControllerBase baseController, IPvpDuelView duelView, IPvpPopupView minigameView) {
            BaseController = baseController;
            DuelView = duelView;
            MinigameView = minigameView;
        }

        public ControllerBase BaseController { get; }

        /// <summary>
        /// AddBallPanel looks up its placeholder node in this view.
        /// </summary>
        public IPvpDuelView DuelView { get; }

        public IPvpPopupView MinigameView { get; }
    }
}
