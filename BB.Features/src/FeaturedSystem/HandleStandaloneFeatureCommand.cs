/*
 * Runs a feature action outside the normal feature flow. It looks up the action's feature,
 * attaches a StandaloneFeatureController for it under the calling controller, lets the action
 * handler act on that controller and waits for the controller's Result. The child controller is
 * detached afterwards, whether the action completes or throws.
 */
namespace BB.Features.FeaturedSystem{
    using System.Threading.Tasks;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.FeaturedSystem.Features.Content.Binding;
    using BB.Features.FeaturedSystem.Features.Model;
    using Core;
    using Monosyne;
    using XLog;

    internal class HandleStandaloneFeatureCommand : IHandleStandaloneFeatureCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IFeatureActionHandler _featureActionHandler;
        private readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(HandleStandaloneFeatureCommand));

        public HandleStandaloneFeatureCommand(
            ICreateControllerCommand controllerCommand,
            IFeaturesFetcher featuresFetcher,
            IFeatureActionHandler featureActionHandler)
        {
            _createControllerCommand = controllerCommand;
            _featuresFetcher = featuresFetcher;
            _featureActionHandler = featureActionHandler;
        }

        public async Task<OperationResult<Unit>> ExecuteAsync(ControllerBase controller, ActionModel model)
        {
            var featureId = model.ComponentModel.FeatureId;
            var feature = this._featuresFetcher.Fetch(featureId);
            // A missing feature is logged and yields an empty result without a Unit value, which
            // callers can tell apart from the completed result below.
            if (null == feature)
            {
                this.Log.Info($"Feature with id={featureId} cannot be processed as it wasn't found.");

                return new OperationResult<Unit>();
            }

            // The fetched feature is passed as the child controller's context model.
            var standaloneFeatureController =
                this._createControllerCommand
                    .CreateAndAddController<StandaloneFeatureController, IFeatureContextModel>(
                        controller,
                        feature);

            try
            {
                // HandleAction is called synchronously; the command then waits on Result, so it
                // finishes only when the child controller reports its outcome.
                this._featureActionHandler.HandleAction(standaloneFeatureController, model.ComponentModel);
                await standaloneFeatureController.Result;
            }
            finally
            {
                // The child controller is removed even when the action throws. It is not disposed
                // here: a continuation the action handed to the context may still run on it.
                controller.RemoveController(standaloneFeatureController, dispose: false);
            }

            // Only reached when the action and Result complete without throwing; exceptions
            // propagate to the caller after the removal.
            return new OperationResult<Unit>(Unit.Nothing);
        }
    }
}
