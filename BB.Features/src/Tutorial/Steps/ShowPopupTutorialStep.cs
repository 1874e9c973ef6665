/*
 * Shows a popup of view type TView through the context and completes when that call's task does.
 * The step's own Task gives no access to a TResult.
 */
using System.Threading.Tasks;
using BB.Assets;
using Core;

namespace BB.Features.Tutorial.Steps
{
    public class ShowPopupTutorialStep<TContext, TView, TResult> : AbstractTutorialStep<TContext>
        where TContext : ITutorialStepsContext
        where TView : IContentViewWithResult<TResult>
    {
        private readonly bool _useFade;
        private readonly string _path;

        public ShowPopupTutorialStep(TutorialStepId id, bool useFade = false, string path = null) : base(id)
        {
            _useFade = useFade;
            // A null path is passed unchanged to ShowPopupAsync.
            _path = path;
        }

        public override Task ExecuteAsync(TContext context)
        {
            return context.ShowPopupAsync<TView, TResult>(_useFade, _path);
        }
    }
}
