/*
 * Controller result that carries which map type the app should return to.
 */
using BB.Controllers;

namespace BB.App.Map
{
    public abstract class ReturnToMapResultBase : ControllerResultBase
    {
        public readonly MapType TargetMap;
        protected ReturnToMapResultBase(MapType targetMap, ControllerBase controller) : base(controller)
        {
            TargetMap = targetMap;
        }
    }
}
