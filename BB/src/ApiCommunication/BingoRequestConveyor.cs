/*
 * A request conveyor whose step list is supplied by the caller; request handling is left to the
 * RequestConveyor base.
 */
using ApiCommunication.API.Infra;
using ApiCommunication.API.Infra.Conveyor;

namespace BB.ApiCommunication
{
    public class BingoRequestConveyor : RequestConveyor
    {
        public BingoRequestConveyor(IApiRequestManager apiRequestManager, IRequestConveyorStep[] steps) : base(apiRequestManager)
        {
            Steps = steps;
        }
    }
}
