/*
 * Component that takes an integer progress value and a read-only list of separator views, plus a
 * call that removes the separators.
 */
using System.Collections.Generic;

namespace BB.Features.MapMilestones.Views
{
    public interface IMilestoneProgressViewComponent
    {
        void SetProgress(int currentValue);
        void SetProgressSeparators(IReadOnlyList<IMapMilestoneProgressSeparatorView> separators);
        void RemoveProgressSepartors();
    }
}
