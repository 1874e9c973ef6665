/*
 * Builds stored ANR settings over a plain file-per-key storage in the given directory, without the
 * container, using the same provider and serializer types that the module registers.
 */
using Core.Settings;
using Core.Storage;

namespace BB.Features.ANRs.Settings
{
	public static class AnrReportingSettingsUtils
	{
		public static IStoredAnrReportingSettings GetAnrReportingSettings(IDirectory gameSettings)
		{
			return new StoredAnrReportingSettings(
				new global::BB.Features.Settings.ApplicationSetttingsProvider(
					new FilePerKeyValueStorage(gameSettings, new BB.Features.Settings.SimpleObjectSerializer())));
		}
	}
}
