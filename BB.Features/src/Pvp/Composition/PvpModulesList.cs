/*
 * Supplies the PvP duel modules in a fixed order through an iterator, so each enumeration of
 * Modules creates new module instances rather than reusing earlier ones.
 */
using System.Collections.Generic;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Modules.Cards;
using BB.Features.Pvp.Duel.Modules.Matching;
using BB.Features.Pvp.Duel.Modules.RealDuel;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Pvp.Duel.Modules.DuelFinish;
using BB.Features.Pvp.Duel.Modules.Powerups;
using BB.Features.Pvp.Duel.Modules.Tutorial;
using BB.Features.Pvp.Duel.Modules.Chat;

namespace BB.Features.Pvp.Composition
{
    internal class PvpModulesList : IPvpModulesList
    {
        public IEnumerable<IPvpModule> Modules
        {
            get
            {
                // Yield order is the order consumers receive, from the real duel module first to
                // chat last.
                yield return new PvpRealDuelModule();
                yield return new PvpTutorialModule();
                yield return new PvpMatchingModule();
                yield return new PvpBallPanelModule();
                yield return new PvpCardsModule();
                yield return new PvpPowerupsModule();
                yield return new PvpDuelFinishModule();
                yield return new PvpChatModule();
            }
        }
    }
}
