/*
 * Consumes a single game feature DTO from the communication layer.
 */
using BB.Features.GameFeature.Communication.Dto;

// ReSharper disable once CheckNamespace
namespace BB.Features.GameFeature {
    public interface IGameFeatureProcessor {
        void Process(GameFeatureDto gameFeatureDto);
    }
}
