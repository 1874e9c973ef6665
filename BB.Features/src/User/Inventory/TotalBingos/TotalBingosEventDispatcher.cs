/*
 * Counts bingos by adding one to the session's total bingo counter on each Give call.
 */
using BB.Features.Communication;

namespace BB.Features.User.Inventory.TotalBingos
{
    internal class TotalBingosEventDispatcher : ITotalBingosEventDispatcher
    {
        private readonly GameSession _session;

        public TotalBingosEventDispatcher(GameSession session)
        {
            _session = session;
        }

        public void Give()
        {
            _session.GameInfo.TotalBingos++;
        }
    }
}
