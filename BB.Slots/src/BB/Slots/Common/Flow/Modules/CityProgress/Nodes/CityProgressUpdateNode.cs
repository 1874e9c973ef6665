/*
 * Flow node that runs on the result of the new-data node, only when that data holds city progress,
 * and writes the resulting progress into the slot user session.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Modules.CityProgress.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.CityProgress.Nodes
{
    internal class CityProgressUpdateNode : IFlowNode<EmptyNodeResult>
    {
        private Task<EmptyNodeResult> ExecuteAsync(NewDataResult newResult)
        {
            // On a level-up, the server progress is ignored and a copy of the session's current
            // progress is stored with Points raised to PointsToLevel. For example, 40 of 100
            // becomes 100 of 100 at the same level with the same rewards. Otherwise the server
            // model replaces the session value as is.
            var levelUp = newResult.Data.IsPresent<CityLevelUpData>();
            var serverProgress = newResult.Data.GetFirstOfType<CityProgressData>().Progress;
            var currentProgress = _slotUserSession.CityProgress;

            var newProgress = levelUp
                ? new()
                {
                    Level = currentProgress.Level,
                    PointsToLevel = currentProgress.PointsToLevel,
                    Points = currentProgress.PointsToLevel,
                    Rewards = currentProgress.Rewards
                }
                : serverProgress;

            _slotUserSession.SetCityProgress(newProgress);

            return Task.FromResult(EmptyNodeResult.Success);
        }

        public static readonly FlowTaskSource<CityProgressUpdateNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<CityProgressUpdateNode,EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>
            (
                (s, _, p, _) => s.ExecuteAsync(p),
                CityProgressPresentPredicate
            );
        
        private static bool CityProgressPresentPredicate(NewDataResult newData) =>
            newData.Data.IsPresent<CityProgressData>();
        
        private readonly ISlotUserSession _slotUserSession;

        public CityProgressUpdateNode(ISlotUserSession slotUserSession)
        {
            _slotUserSession = slotUserSession;
        }
    }
}
