/*
 * Copies every key listed by the source key-value storage from the source secure storage into the
 * target, skipping null values. The source is cleared afterwards if at least one key existed. All
 * the work runs in the constructor. Any exception is logged as a warning and stops further
 * copying, which also skips the clear.
 */
using System;
using BB.Features.Composition.Infra;
using BB.Logging;
using Core.Settings;
using SecureStorage;
using XLog;

namespace BB.XA.Utils
{
	internal sealed class SecureStorageMigrationInitializer : IRootScopeInitializer
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SecureStorageMigrationInitializer), LogCategory.Core);

		public SecureStorageMigrationInitializer(IKeyValueStorage sourceKeyValueStorage, ISecureStorage sourceSecureStorage, ISecureStorage targetSecureStorage)
		{
			try
			{
				var sourceKeys = sourceKeyValueStorage.GetAllKeys();
				foreach (var key in sourceKeys)
				{
					var value = sourceSecureStorage.Get(key);
					if (value != null)
					{
						targetSecureStorage.Set(key, value);
					}
				}

				if (sourceKeys.Count > 0)
				{
					sourceSecureStorage.Clear();
				}
			}
			catch (Exception e)
			{
				Log.Warn("Failed to migrate secure storage", e);
			}
		}
	}
}
