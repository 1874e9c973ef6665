/*
 * Groups the user's and the opponent's powerup models. SetConfig passes the UI config to the
 * user's bar only, so the opponent's bar keeps a zero freeze time.
 */
using BB.Features.Pvp.Duel.Modules.BallPanel;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Models
{
    internal class PvpPowerupsModel
    {
        public readonly PvpUserPowerupModel User;
        public readonly PvpOpponentPowerupModel Opponent;

        public PvpPowerupsModel(PvpUserPowerupModel user, PvpOpponentPowerupModel opponent)
        {
            User = user;
            Opponent = opponent;
        }

        public void SetConfig(PvpPowerupsUiConfig uiConfig)
        {
            User.Bar.SetConfig(uiConfig);
        }
    }
}
