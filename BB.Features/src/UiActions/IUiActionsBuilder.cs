/*
 * Builds a Monosyne interval action from a UI action model, using a building context that the
 * caller passes in.
 */
using Monosyne.Actions.Interval;
using BB.Features.UiActions.Models;

namespace BB.Features.UiActions
{
    public interface IUiActionsBuilder
    {
        #region Public Methods

        AbstractIntervalAction Build(UiActionModel uiActionModel, ActionsBuildingContext context);

        #endregion
    }
}
