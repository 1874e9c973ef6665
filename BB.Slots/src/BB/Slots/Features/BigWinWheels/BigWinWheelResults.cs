/*
 * Result types a big-win-wheels controller hands back when it ends: completed with the spin result
 * model, failed, or exit city. All three derive from a common base over ControllerResultBase, and
 * only the completed result carries data.
 */
using BB.Controllers;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Features.BigWinWheels
{
    public class BigWinWheelsCompletedResult : BigWinWheelsResultBase
    {
        public readonly SpinResultModel Result;
        
        public BigWinWheelsCompletedResult(ControllerBase controller, SpinResultModel result)
            : base(controller)
        {
            Result = result;
        }
    }

    public class BigWinWheelsFailedResult : BigWinWheelsResultBase
    {
        public BigWinWheelsFailedResult(ControllerBase controller) : base(controller)
        {
        }
    }

    public class BigWinWheelsExitCityResult : BigWinWheelsResultBase
    {
        public BigWinWheelsExitCityResult(ControllerBase controller) : base(controller)
        {
        }
    }
    
    /// <summary>
    /// The protected constructor means only derived result types can be created.
    /// </summary>
    public class BigWinWheelsResultBase : ControllerResultBase
    {
        protected BigWinWheelsResultBase(ControllerBase controller) : base(controller)
        {
        }
    }
}
