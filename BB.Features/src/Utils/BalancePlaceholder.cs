/*
 * Holds one scene node as the current target. SetTarget ignores null, and ResetTarget clears only
 * when given the node currently held, so an older owner cannot clear a newer target.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Utils
{
    public class BalancePlaceholder : IBalancePlaceholder
    {
        public AbstractNode Target { get; private set; }

        public void SetTarget(AbstractNode target)
        {
            if (target == null)
            {
                return;
            }

            Target = target;
        }

        public void ResetTarget(AbstractNode target)
        {
            if (Target == target)
            {
                Target = null;
            }
        }
    }
}
