/*
 * Action with no data of its own, identified only by the TimeCounterFinished action type.
 */
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.GiftCenter.Models;
using Core;

namespace BB.Features.FeaturedSystem.Modules.TimeCounter.Actions
{
    public class TimeCounterFinishedAction : ActionModel
    {
        public TimeCounterFinishedAction() : base(ActionType.TimeCounterFinished) 
        {
        }
    }
}
