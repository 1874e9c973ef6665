/*
 * Keeps process-wide shell state in static fields: the API connection and access token, session
 * and dashboard data, the update-check result, persisted settings, and UTC timestamps of recent
 * activity. The two async loaders do nothing until a caller assigns Api, and they read AccessToken
 * at call time. Each Mark method stamps its own timestamp and also advances LastChangeUtc. The
 * backup and containers defaults are computed once, when the type initializes.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.App.Web;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;
using SkiaSharp;

namespace ShellCore;

internal static class AppState
{
	private static lornerex.App.Server.Update.API.CheckUpdate_Response updateCheck;

	internal static readonly bbSetting<bool> NetworkDisabledSetting = new bbSetting<bool>("Norm:Network_Disabled", false, "Norm:Network_Disabled:Description");

	/// <summary>
	/// The default is resolved at type initialization and is an empty string in the browser or when
	/// the documents folder cannot be resolved.
	/// </summary>
	internal static readonly bbSetting<string> BackupFolderSetting = new bbSetting<string>("Norm:Backup_Folder", GetDefaultBackupFolder(), "Norm:Backup_Folder:Description");

	internal static readonly bbSetting<string> ContainersFolderSetting = new bbSetting<string>("Norm:Containers_Folder", GetDocumentsFolder("본문용기보관함"), "Norm:Containers_Folder:Description");

	internal static readonly bbSetting<int> AutoSaveMinutesSetting = new bbSetting<int>("Norm:AutoSave_Minutes", 0, "Norm:AutoSave_Minutes:Description");

	internal static readonly bbSetting<bool> WelcomeSetting = new bbSetting<bool>("Norm:Welcome", false, "Norm:Welcome:Description");

	/// <summary>
	/// ApiVersion picks the subfolder ApiDataPath uses; this initial value applies until a caller
	/// assigns another.
	/// </summary>
	private static string apiVersion = "v0.0.0.0";

	private static WatchLimitsSettings watchLimits = new WatchLimitsSettings();

	private static API_WELMERIO_INTERFACE api = null;

	private static string accessToken = "";

	private static string sessionInfo = "";

	private static SessionRegulationCatalog session = new SessionRegulationCatalog();

	private static DashBoard dashboard = new DashBoard();

	/// <summary>
	/// DateTime.MinValue stands for "never", so any real UtcNow stamp compares later than it.
	/// </summary>
	private static DateTime lastChangeUtc = DateTime.MinValue;

	private static DateTime lastSyncUtc = DateTime.MinValue;

	private static DateTime lastSaveUtc = DateTime.MinValue;

	private static DateTime limitsChangedUtc = DateTime.MinValue;

	private static DateTime settingsChangedUtc = DateTime.MinValue;

	private static DateTime lastBackupUtc = DateTime.MinValue;

	internal static string ApiVersion
	{
		get
		{
			return apiVersion;
		}
		set
		{
			apiVersion = value;
		}
	}

	/// <summary>
	/// For example, ApiVersion "v2.1" gives DataPath/API/v2.1.
	/// </summary>
	internal static string ApiDataPath
	{
		get
		{
			return Path.Combine(bbApp.AppInfo.DataPath, "API", ApiVersion);
		}
	}

	/// <summary>
	/// Builds Documents/NORVABEX/&lt;folder&gt;; the Create option makes the Documents folder if it
	/// is missing, and any exception yields an empty string so the static setting initializers
	/// cannot fail type initialization.
	/// </summary>
	private static string GetDocumentsFolder(string folder)
	{
		if (OperatingSystem.IsBrowser())
		{
			return "";
		}
		try
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create), "NORVABEX", folder);
		}
		catch
		{
			return "";
		}
	}

	private static string GetDefaultBackupFolder()
	{
		return GetDocumentsFolder("백업본");
	}

	/// <summary>
	/// Sends the current backup folder setting to the API together with the access token; errors
	/// are logged, not rethrown, so awaiting callers never see them.
	/// </summary>
	internal static async Task UpdateBackupFolderAsync()
	{
		try
		{
			if (Api == null)
			{
				return;
			}
			string folder = await BackupFolderSetting.GetValueAsync();
			await Api.BackupFolderSet(new API_BackupFolderSet_Request
			{
				Token = AccessToken,
				Folder = folder
			});
		}
		catch (Exception ex)
		{
			bbApp.Progress.WriteError("Failed to update voucher access token: " + ex.Message, "", ConsoleColor.Red);
		}
	}

	internal static WatchLimitsSettings WatchLimits
	{
		get
		{
			return watchLimits;
		}
		set
		{
			watchLimits = value;
		}
	}

	internal static async Task LoadWatchLimitsAsync()
	{
		try
		{
			if (Api != null)
			{
				// WatchLimits and both timestamps change only after the load succeeds; a thrown
				// load leaves all of them untouched.
				WatchLimits = await Api.SettingLoad<WatchLimitsSettings>(AccessToken, WatchLimitsSettings.Descriptor);
				MarkLimitsChanged();
				MarkSettingsChanged();
			}
		}
		catch (Exception ex)
		{
			bbApp.Progress.WriteError("Failed to update voucher access token: " + ex.Message, "", ConsoleColor.Red);
		}
	}

	internal static API_WELMERIO_INTERFACE Api
	{
		get
		{
			return api;
		}
		set
		{
			api = value;
		}
	}

	internal static string AccessToken
	{
		get
		{
			return accessToken;
		}
		set
		{
			accessToken = value;
		}
	}

	internal static string SessionInfo
	{
		get
		{
			return sessionInfo;
		}
		set
		{
			sessionInfo = value;
		}
	}

	internal static lornerex.App.Server.Update.API.CheckUpdate_Response UpdateCheck
	{
		get
		{
			return updateCheck;
		}
		set
		{
			updateCheck = value;
		}
	}

	internal static bool IsUpdateAvailable
	{
		get
		{
			// The cast reads OK from the base response type, and the null-conditional makes a null
			// UpdateCheck count as false; an offered version equal to or older than the running
			// one also yields false.
			if (((bbHttpAPIResponse)UpdateCheck)?.OK == true && UpdateCheck.UpdateAvailable)
			{
				return UpdateCheck.Version > bbApp.Version.Current.Version;
			}
			return false;
		}
	}

	internal static string ReleaseVersion
	{
		get
		{
			// Unreleased builds and the long.MaxValue version both report an empty string.
			if (!bbApp.Version.Current.IsUnreleased && bbApp.Version.Current.Version != long.MaxValue)
			{
				return bbApp.Version.Current.Version.ToString();
			}
			return "";
		}
	}

	internal static SessionRegulationCatalog Session
	{
		get
		{
			return session;
		}
		set
		{
			session = value;
		}
	}

	internal static DashBoard Dashboard
	{
		get
		{
			return dashboard;
		}
		set
		{
			dashboard = value;
		}
	}

	internal static DateTime LastChangeUtc
	{
		get
		{
			return lastChangeUtc;
		}
		set
		{
			lastChangeUtc = value;
		}
	}

	internal static DateTime LastSyncUtc
	{
		get
		{
			return lastSyncUtc;
		}
		set
		{
			lastSyncUtc = value;
		}
	}

	internal static DateTime LastSaveUtc
	{
		get
		{
			return lastSaveUtc;
		}
		set
		{
			lastSaveUtc = value;
		}
	}

	internal static DateTime LimitsChangedUtc
	{
		get
		{
			return limitsChangedUtc;
		}
		set
		{
			limitsChangedUtc = value;
		}
	}

	internal static DateTime SettingsChangedUtc
	{
		get
		{
			return settingsChangedUtc;
		}
		set
		{
			settingsChangedUtc = value;
		}
	}

	internal static DateTime LastBackupUtc
	{
		get
		{
			return lastBackupUtc;
		}
		set
		{
			lastBackupUtc = value;
		}
	}

	internal static void MarkLimitsChanged()
	{
		LimitsChangedUtc = DateTime.UtcNow;
		LastChangeUtc = DateTime.UtcNow;
	}

	internal static void MarkSettingsChanged()
	{
		SettingsChangedUtc = DateTime.UtcNow;
		LastChangeUtc = DateTime.UtcNow;
	}

	internal static void MarkChanged()
	{
		LastChangeUtc = DateTime.UtcNow;
	}
}
