using BB.Features.Shared.Common;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;

namespace BB.Features.Shared.Components.ProgressPassComponent.Domain.Repository
{
    /// <summary>
    /// Fetches the progress pass.
    /// </summary>
    internal interface IProgressPassRepository : IRepository<ProgressPass>
    {
    }
}
