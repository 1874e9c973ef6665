using BB.Commands;

namespace BB.Features.Chef.Common;

/// <summary>
/// The command that runs after the chef popup closes (close impressions, then the features that
/// wait for the close).
/// </summary>
internal interface IChefProcessCloseCommand : IControllerCommand
{
}
