/*
 * Base class for indicators that show a value by moving a control component holder into a named
 * state. The holder is found by id once, at construction; subclasses choose state names and call
 * SetState.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.Indicators.Base
{
    public abstract class StateIndicatorBase
    {
        private readonly IControlComponentHolder _controlComponentHolder;

        protected StateIndicatorBase(AbstractNode rootNode, string nodeId)
        {
            _controlComponentHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>(nodeId);
        }

        protected void SetState(string state)
        {
            StateUtils.ToState(_controlComponentHolder, state);
        }
    }
}
