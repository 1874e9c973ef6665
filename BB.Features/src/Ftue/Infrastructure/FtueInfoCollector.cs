/*
 * Stores FTUE data from a server DTO as a single FtueInfoModel in the IoC container. The first
 * call builds and registers the model. Later calls update that same instance in place, so
 * components that already resolved it keep a valid reference and are notified through its
 * InfoUpdated event.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Composition.Infra;
using BB.Utils;
using Ioc;

namespace BB.Features.Ftue.Infrastructure
{
    public class FtueInfoCollector : IFtueInfoCollector
    {
        readonly IFtueDataConverter _dataConverter;
        readonly IContainer _container;

        public FtueInfoCollector(IFtueDataConverter dataConverter, IContainer container)
        {
            _dataConverter = dataConverter;
            _container = container;
        }

        public bool TryCollect(FtueDto ftue)
        {
            // A missing payload leaves any existing model untouched and reports false to the
            // caller.
            if (ftue == null)
            {
                return false;
            }

            // TryResolve returns null when no model is registered yet, and that null is what
            // selects the registration branch below.
            Models.FtueInfoModel infoModel = _container.TryResolve<Models.FtueInfoModel>();

            if (infoModel == null)
            {
                infoModel = new Models.FtueInfoModel(
                    (Models.FtueSegment)ftue.segmentId,
                    _dataConverter.ToFtueStepsContext(ftue.stepsContext),
                    ftue.uncompletedSteps.SelectArray(s => _dataConverter.ToTutorialStep(s)),
                    _dataConverter.ToFeatures(ftue.enabledFeatures));

                _container.Update(builder =>
                {
                    builder.RegisterInstance(infoModel);
                });
            }
            else
            {
                // Updating in place rather than registering a second instance keeps one model per
                // container and raises InfoUpdated for its subscribers.
                infoModel.Update(
                    (Models.FtueSegment) ftue.segmentId,
                    _dataConverter.ToFtueStepsContext(ftue.stepsContext),
                    ftue.uncompletedSteps.SelectArray(s => _dataConverter.ToTutorialStep(s)),
                    _dataConverter.ToFeatures(ftue.enabledFeatures));
            }

            return true;
        }
    }
}
