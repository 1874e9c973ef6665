/*
 * Runs the coloring game as a save-up controller. On start it opens a coloring studio child
 * controller in its own child view context, waits for it, then completes with an empty result. If
 * a ColoringRequestCloseEvent arrives first, the controller completes with that event's features
 * instead. The studio parameters come from the save-up data, and they also carry the pack id and
 * gallery user id when that data is ColoringSaveUpData.
 */
namespace BB.Features.Coloring
{
    using System.Threading.Tasks;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.Coloring.Common.Event;
    using BB.Features.Coloring.Common.Studio;
    using BB.Features.SaveUpGame;

    internal class ColoringSaveUpController : SaveUpControllerBase
    {
        private readonly SaveUpControllerParameters _parameters;
        private readonly ICreateControllerCommand _createControllerCommand;

        public ColoringSaveUpController(
            SaveUpControllerParameters parameters,
            ICreateControllerCommand createControllerCommand)
            : base(parameters)
        {
            _parameters = parameters;
            _createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        { }

        /// <summary>
        /// OnStart is async void, so the caller regains control at the first await, and the empty
        /// result is completed only after the studio task finishes.
        /// </summary>
        protected override async void OnStart()
        {
            await ShowStudioAsync();
            Complete(SaveUpControllerResult.Empty);
        }

        protected override void OnStop()
        { }

        protected override void OnDispose()
        { }

        protected override bool HandleEvent(IEvent e)
        {
            // A close request from the studio completes this controller with the event's features
            // and is reported as handled, so the base never sees it.
            if (e is ColoringRequestCloseEvent coloringRequestCloseEvent)
            {
                Complete(new SaveUpControllerResult(coloringRequestCloseEvent.Features));
                return true;
            }

            return base.HandleEvent(e);
        }

        private async Task ShowStudioAsync()
        {
            // The child view context lives only as long as the studio is awaited and is disposed
            // when that task ends, whether it succeeds or throws.
            using (var childViewContext = ViewContext.CreateChild())
            {
                // Generic save-up data gives studio parameters with just the id and source;
                // ColoringSaveUpData from the navigation options parser adds the pack id and
                // gallery user id.
                var coloringSaveUpData = _parameters.Data as ColoringSaveUpData;
                var studioParameters = coloringSaveUpData is null
                    ? new ColoringStudioController.Parameters(_parameters.Data.Id, _parameters.Source)
                    : new ColoringStudioController.Parameters(
                        coloringSaveUpData.Id,
                        _parameters.Source,
                        coloringSaveUpData.PackId,
                        coloringSaveUpData.GalleryUserId);

                // StopToken is passed through, which links the awaited studio creation to this
                // controller's stop; the Unit result type means the studio returns no value.
                await _createControllerCommand.CreateAndAddControllerAsync<ColoringStudioController, ColoringStudioController.Parameters, Monosyne.Unit>(
                    this,
                    studioParameters,
                    null,
                    null,
                    childViewContext,
                    null,
                    null,
                    StopToken);
            }
        }
    }
}
