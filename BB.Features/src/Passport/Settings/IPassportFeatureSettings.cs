/*
 * Reports whether the passport feature is active.
 */
using System;

namespace BB.Features.Passport.Settings
{
	public interface IPassportFeatureSettings
	{
		Boolean IsFeatureActive { get; }
	}
}
