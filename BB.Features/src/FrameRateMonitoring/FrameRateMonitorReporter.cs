/*
 * Builds one error message for a frame rate drop and passes it to the error handler under
 * FrameRateDropError. The message holds the formatted rates, the controllers and assets from the
 * creation info repository, and text from the scene info provider for every AbstractNode child of
 * the game.
 */
using System.Linq;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.FrameRateMonitoring
{
    /// <summary>
    /// Reports a frame rate drop as an error with the rates, the recently created controllers and
    /// assets, and the visible screens and control states of the game's scene.
    /// </summary>
    public class FrameRateMonitorReporter : IFrameRateMonitorReporter
    {
        private readonly IErrorHandler _errorHandler;
        private readonly IFrameRateDropDetectorCreationInfoRepository _creationInfoRepository;
        private readonly IFrameRateSceneInfoProvider _sceneInfoProvider;
        private readonly Game _game;

        public FrameRateMonitorReporter(IErrorHandler errorHandler, IFrameRateDropDetectorCreationInfoRepository creationInfoRepository,
            IFrameRateSceneInfoProvider sceneInfoProvider, Game game)
        {
            _errorHandler = errorHandler;
            _creationInfoRepository = creationInfoRepository;
            _sceneInfoProvider = sceneInfoProvider;
            _game = game;
        }

        public void Report(FpsMonitorInfo info)
        {
            // The roots are collected once, so the scene pass and the state pass walk the same
            // nodes.
            var roots = _game.Children.OfType<AbstractNode>().ToArray();
            // "0.#" keeps at most one decimal: 59.96 prints as 60, and 45 prints as 45. Names are
            // comma-joined, while scene and state texts are concatenated per root with no
            // separator.
            var message = $"Fps={info.Fps:0.#}, AverageFps={info.AverageFps:0.#}" +
                $", Controllers=[{string.Join(",", _creationInfoRepository.CreatedControllersCollection)}]" +
                $", Assets=[{string.Join(",", _creationInfoRepository.CreatedAssetsCollection)}]" +
                $", Scene={string.Concat(roots.Select(_sceneInfoProvider.GetScene))}" +
                $", States={string.Concat(roots.Select(_sceneInfoProvider.GetControlNodesStates))}";
            _errorHandler.Handle(new ReportableError(Errors.FrameRateDropError, message));
        }
    }
}
