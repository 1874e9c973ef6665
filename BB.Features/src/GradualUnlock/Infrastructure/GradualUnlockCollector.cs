/*
 * Fills the repository from incoming feature DTOs. Each DTO is converted into a feature key and a
 * model, and the feature's lockable items are attached to the model before it is stored.
 */
using BB.Features.Communication;
using BB.Features.GradualUnlock.Dto;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.Infrastructure
{
    internal class GradualUnlockCollector : IRequestCollector<GradualUnlockFeatureDto>
    {
        private readonly IGradualUnlockRepository _repository;
        private readonly IGradualUnlockConverter _converter;

        public GradualUnlockCollector(
            IGradualUnlockRepository repository,
            IGradualUnlockConverter converter)
        {
            _repository = repository;
            _converter = converter;
        }

        public void Collect(IDataEnumerator<GradualUnlockFeatureDto> enumerator)
        {
            foreach (var dto in enumerator.Enumerate())
            {
                var feature = _converter.ToFeature(dto);
                var model = _converter.ToModel(dto);

                // DTOs with an unknown feature name or unknown unlock type are skipped without
                // error. Storing goes through Dictionary.Add in the repository, so a second DTO
                // for an already stored feature throws.
                if (feature != GradualUnlockFeature.Undefined && model != null)
                {
                    model.AddLockableItems(feature.GetLockableItems());
                    _repository.Add(feature, model);
                }
            }
        }
    }
}
