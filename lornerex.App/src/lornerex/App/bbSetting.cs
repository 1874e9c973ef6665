/*
 * Holds one typed setting that is loaded on first read and saved on each change, stored encrypted
 * under Settings/<ID>.setting in bbApp.Storage. A single-slot semaphore serializes reads and
 * writes, so the first load and any save never overlap. Load and save failures are written to
 * bbApp.Progress, and the in-memory value is kept.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using lornerex.App.IO;
using lornerex.App.Storage;

namespace lornerex.App
{
	public class bbSetting<T>
	{
		public string ID { get; }
		public string Name { get; }
		public T DefaultValue { get; }

		public T Value => GetValue();

		private bbPath FilePath => new bbPath(new[] { "Settings", ID + ".setting" });

		private readonly SemaphoreSlim _sem = new SemaphoreSlim(1, 1);
		private bool _isLoaded = false;
		private T _value;

		public bbSetting(string id, T defaultValue, string name = null)
		{
			ID = id;
			DefaultValue = defaultValue;
			_value = defaultValue;
			Name = name ?? id;
		}

		public Task<T> GetValueAsync() => GetValueAsync(DefaultValue);

		public async Task<T> GetValueAsync(T defaultValue)
		{
			await _sem.WaitAsync();
			try
			{
				if (!_isLoaded)
				{
					// Marked loaded before the attempt, so a missing or failing file is not
					// retried and the fallback value stays until SetValue.
					_isLoaded = true;
					_value = defaultValue;
					try
					{
						// A loaded null does not replace the fallback.
						var (ok, loaded) = await LoadAsync();
						if (ok && loaded != null)
							_value = loaded;
					}
					catch (Exception ex)
					{
						bbApp.Progress.WriteError($"bbSetting[{Name}].Load failed: {ex.Message}", "", ConsoleColor.Red);
					}
				}

				return _value;
			}
			finally
			{
				_sem.Release();
			}
		}

		public async Task SetValueAsync(T value)
		{
			await _sem.WaitAsync();
			try
			{
				// A write before any read skips loading from storage entirely.
				_isLoaded = true;

				// Unchanged values, compared with Equals or both null, return without saving.
				if (_value == null)
				{
					if (value == null) return;
				}
				else if (_value.Equals(value))
				{
					return;
				}

				_value = value;

				try
				{
					await SaveAsync();
				}
				catch (Exception ex)
				{
					bbApp.Progress.WriteError($"bbSetting[{Name}].Save failed: {ex.Message}", "", ConsoleColor.Red);
				}
			}
			finally
			{
				_sem.Release();
			}
		}

		/// <summary>
		/// These synchronous wrappers block the calling thread until the async version finishes.
		/// </summary>
		public T GetValue() => GetValueAsync(DefaultValue).GetAwaiter().GetResult();

		public T GetValue(T defaultValue) => GetValueAsync(defaultValue).GetAwaiter().GetResult();

		public void SetValue(T value) => SetValueAsync(value).GetAwaiter().GetResult();

		// ---------------- Load/Save ----------------

		private async Task<(bool success, T value)> LoadAsync()
		{
			var storage = bbApp.Storage;

			if (!storage.IsSupported)
				throw new NotSupportedException("Storage is not supported on this platform.");

			if (!await storage.ExistsAsync(FilePath))
				return (false, default);

			var encData = await storage.ReadAsync(FilePath);
			if (encData == null || encData.Length == 0)
				return (false, default);

			var crypto = bbApp.Crypto;
			// The key text joins the app ID and the setting ID; e.g. app "A" and setting "vol"
			// give "A-vol", so each setting's file needs its own key.
			string pass = bbApp.AppInfo.ID + "-" + ID;

			byte[] decrypted = await crypto.Aes256DecryptAsync(encData, pass, true);
			using (var ms = new MemoryStream(decrypted))
			{
				var ks = new bbKeyStream(ms, bbBitIOEndianness.LittleEndian);
				// The value is stored under key "v", matching what SaveAsync writes.
				var kv = ks.Read("v", true);
				return (true, kv.As<T>());
			}
		}

		private async Task SaveAsync()
		{
			var storage = bbApp.Storage;

			if (!storage.IsSupported)
				throw new NotSupportedException("Storage is not supported on this platform.");

			var crypto = bbApp.Crypto;

			byte[] data;
			using (var ms = new MemoryStream())
			{
				var ks = new bbKeyStream(ms, bbBitIOEndianness.LittleEndian);
				ks.Write("v", (object)_value);
				data = ms.ToArray();
			}

			string pass = bbApp.AppInfo.ID + "-" + ID;
			var encData = await crypto.Aes256EncryptAsync(data, pass, true);

			await storage.WriteAsync(FilePath, encData);
		}
	}
}
