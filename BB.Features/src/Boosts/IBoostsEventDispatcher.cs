/*
 * Takes a BoostModel to activate.
 */
using BB.Features.Boosts.Models;

namespace BB.Features.Boosts
{
    public interface IBoostsEventDispatcher
    {
        void Activate(BoostModel model);
    }
}
