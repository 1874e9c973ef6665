/*
 * A step with the MapTutorialStart id that does no work and completes immediately.
 */
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Core.Utils;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class
        MapTutorialStartStep : AbstractTutorialStep<IMapTutorialStepsContext>
    {
        public MapTutorialStartStep() :
            base(TutorialStepId.MapTutorialStart)
        {
            
        }

        public override Task ExecuteAsync(IMapTutorialStepsContext context)
        {
           return TaskUtils.CompletedTask;
        }
    }
}
