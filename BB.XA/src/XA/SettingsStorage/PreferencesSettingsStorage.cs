/*
 * Keeps settings as strings in the app's default shared preferences, one entry per key. Writes and
 * removals go through an editor committed with Apply, which updates memory at once and saves to
 * disk asynchronously. A read that returns null counts as a missing key, reported as false.
 */
using Android.Content;
using Android.Preferences;
using BB.SettingsStorage;
using XLog;

namespace BB.XA.SettingsStorage
{
	public class PreferencesSettingsStorage : ISettingsStorage
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PreferencesSettingsStorage));

		private readonly ISharedPreferences _sharedPreferences;

		public PreferencesSettingsStorage(Context context)
		{
			_sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(context);
		}

		public void SetValue(string key, string value)
		{
			var editor = _sharedPreferences.Edit();
			editor.PutString(key, value);
			editor.Apply();
		}

		public bool TryGetValue(string key, out string value)
		{
			value = _sharedPreferences.GetString(key, null);

			if (value == null)
			{
				Log.DebugFormat("Value for key={0} not found in preferences", key);
				return false;
			}

			Log.InfoFormat("Value for key={0} found in preferences", key);
			return true;
		}

		public void Remove(string key)
		{
			var editor = _sharedPreferences.Edit();
			editor.Remove(key);
			editor.Apply();
		}
	}
}
