/*
 * Converts DTOs into models: a feature DTO yields either its GradualUnlockFeature or a
 * GradualUnlockModel, and a trigger DTO yields a trigger model.
 */
using BB.Features.GradualUnlock.Dto;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.Infrastructure
{
	public interface IGradualUnlockConverter
	{
		GradualUnlockFeature ToFeature(GradualUnlockFeatureDto dto);

		GradualUnlockModel ToModel(GradualUnlockFeatureDto dto);

		GradualUnlockTriggerModel ToTriggerModel(GradualUnlockTriggerDto dto);
	}
}
