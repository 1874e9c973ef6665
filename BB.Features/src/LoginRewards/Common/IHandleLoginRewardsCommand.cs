/*
 * Async controller command with the same shape as the post-login and post-map-load commands.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.LoginRewards.Common
{
	public interface IHandleLoginRewardsCommand
    {
        Task ExecuteAsync(ControllerBase controller);
    }
}
