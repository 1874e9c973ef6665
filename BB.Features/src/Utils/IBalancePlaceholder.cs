/*
 * Holds a scene node target that can be set and reset; ResetTarget also takes a node from the
 * caller.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Utils
{
    public interface IBalancePlaceholder
    {
        #region Public Properties

        AbstractNode Target { get; }

        #endregion
        #region Public Methods

        void SetTarget(AbstractNode target);

        void ResetTarget(AbstractNode target);

        #endregion
    }
}
