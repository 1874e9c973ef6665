/*
 * Child actions of a sequence group, which UiActionsBuilder builds into a SequenceInterval in this
 * order.
 */
using System.Collections.Generic;

namespace BB.Features.UiActions.Models
{
    public class SequenceIntervalUiActionDataModel : UiActionDataModel
    {
        public readonly IReadOnlyList<UiActionModel> Children;

        public SequenceIntervalUiActionDataModel(IReadOnlyList<UiActionModel> children)
        {
            Children = children;
        }
    }
}
