using Monosyne.MVC;

namespace BB.Features.Shared.Components.ProgressPassComponent.UI
{
    /// <summary>
    /// Binds the progress pass milestones to their pooled views.
    /// </summary>
    internal interface IProgressPassMilestonesDataViewBinding : IDataViewBinding
    {
    }
}
