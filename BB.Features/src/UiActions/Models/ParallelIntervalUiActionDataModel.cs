/*
 * Child actions of a parallel group, which UiActionsBuilder builds into a ParallelInterval in this
 * order.
 */
using System.Collections.Generic;

namespace BB.Features.UiActions.Models
{
    public class ParallelIntervalUiActionDataModel : UiActionDataModel
    {
        public readonly IReadOnlyList<UiActionModel> Children;

        public ParallelIntervalUiActionDataModel(IReadOnlyList<UiActionModel> children)
        {
            Children = children;
        }
    }
}
