/*
 * Turns the faster-progression part of a server response into a FasterProgressionModel and
 * registers it by loading FasterProgressionModule into the container. Collect takes at most one
 * dto; SingleOrDefault throws if the enumerator yields more than one. Nothing happens when no dto
 * arrives or a model can already be resolved, so the first model received stays in place.
 */
using System.Linq;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.FasterProgression.Composition;
using BB.Features.FasterProgression.Dto;
using BB.Features.FasterProgression.Model;
using Ioc;

namespace BB.Features.FasterProgression.Infrastructure
{
    internal class FasterProgressionCollector : IRequestCollector<FasterProgressionDto>
    {
        private readonly IFasterProgressionDataConverter _converter;
        private readonly IContainer _container;
        
        public FasterProgressionCollector(IFasterProgressionDataConverter converter, IContainer container)
        {
            _converter = converter;
            _container = container;
        }

        public void Collect(IDataEnumerator<FasterProgressionDto> enumerator)
        {
            var data = enumerator.Enumerate().SingleOrDefault();
            if (data == null) return;
            
            if (_container.TryResolve<FasterProgressionModel>() != null) return;
            
            var model = _converter.ToModel(data);
            _container.Update(b => new FasterProgressionModule(model).Load(b));
        }
    }
}
