/*
 * Runs after a purchase. It places a view inside the collectible widget's content, sets its digit
 * from the one-card flag recorded by the choose-cards step, and plays it. It then runs the
 * widget's collect animation. A stop token checked after each await turns the result into
 * Cancelled. The view is removed and disposed when the using ends, after the widget animation.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Views;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using Core;
using Core.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps
{
    internal class FtueBcsProcessCardsBoughtStep : AbstractFocusStep<IFtueBcsTutorialStepContext, IOperationResult>,
        ITutorialStepWithResult<IFtueBcsTutorialStepContext>
    {
        /// <summary>
        /// Kept because CreateAndAddView builds the scene path from it; the base also receives it.
        /// </summary>
        private readonly Func<int, string> _tooltipNameFactory;

        public FtueBcsProcessCardsBoughtStep(TutorialStepId id, Func<int, string> tooltipNameFactory)
            : base(id, tooltipNameFactory, new NavigationParams(true, true))
        {
            _tooltipNameFactory = tooltipNameFactory;
        }

        /// <summary>
        /// Always Completed: this step has no skip path.
        /// </summary>
        public TutorialStepResult Result => TutorialStepResult.Completed;

        protected override async Task<IOperationResult> ExecuteInternalAsync(IFtueBcsTutorialStepContext context)
        {
            var config = (FtueBcsProcessCardsBoughtStepConfig)context.GetStepConfig(Id);
            var widget = config.WidgetView;
            var token = context.Controller.StopToken;

            var (view, viewDisposable) = CreateAndAddView((int)config.TooltipId, context, widget.Content);
            // Set before PlayAsync so the animation shows the right digit.
            view.SetDigitState(context.IsOnlyOneCardBought);

            using (viewDisposable)
            {
                // View will stay until player skips it
                await view.PlayAsync();
                if (token.IsCancellationRequested)
                {
                    return OperationResult.Cancelled;
                }

                // Widget will get animated separately
                await widget.CollectAnimationAsync();
                if (token.IsCancellationRequested)
                {
                    return OperationResult.Cancelled;
                }
            }

            return OperationResult.Completed;
        }

        /// <summary>
        /// Loads "{ResourcesBundleId}/{name}.object", where name comes from the factory for this
        /// index. For index 3 that is the bundle id, a slash, the factory's name for 3 and
        /// ".object". Disposing the returned source removes the view from the placeholder in
        /// Dispose mode.
        /// </summary>
        public (IFtueBcsProcessCardsBoughtView view, IDisposable disposable) CreateAndAddView(int index, IFtueBcsTutorialStepContext context, Monosyne.Scene.V3.ContainerNode placeholder)
        {
            var view = context.CreateScene<IFtueBcsProcessCardsBoughtView>($"{context.ResourcesBundleId}/{_tooltipNameFactory(index)}.object");
            placeholder.AddChild(view);
            var d = new Monosyne.Utils.DisposableSource(() =>
            {
                placeholder.RemoveChild(view, ComponentRemoveMode.Dispose);
            });
            return (view, d);
        }
    }
}
