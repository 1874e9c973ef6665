/*
 * Bundles a wheel's configuration with its state; the wheel controller sends an array of these
 * with each spin request.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
	internal class WheelModel
	{
		public readonly WheelConfigurationModel WheelConfiguration;
		public readonly WheelStateModel WheelState;

		public WheelModel(WheelConfigurationModel configuration,
			WheelStateModel state)
		{
			WheelConfiguration = configuration;
			WheelState = state;
		}
	}
}
