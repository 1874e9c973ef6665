/*
 * Reads the stars feature settings from dynamic config once, at construction. Only the widget
 * rotation rate has a fallback, 6000 ms, used when its key is missing; the other two keys are read
 * with Get.
 */
using DynamicConfig;

namespace BB.Features.Stars
{
	public class StarsFeatureSettings : IStarsFeatureSettings
	{
		private const int DefaultWidgetRotationRateMs = 6000;
		
		public StarsFeatureSettings(IDynamicConfig dynamicConfig)
		{
			FirstTimeUserExperienceCityId = dynamicConfig.Get<int>("stars:ftue_city_id");
			WidgetRotationRateMs = dynamicConfig.TryGet("stars:widget_rotation_rate_ms", out int rotationRate)
				? rotationRate
				: DefaultWidgetRotationRateMs;
			IsFeatureActive = dynamicConfig.Get<bool>("stars:enabled");
		}
		
		public int FirstTimeUserExperienceCityId { get; }
		public int WidgetRotationRateMs { get; }
		public bool IsFeatureActive { get; }
	}
}
