/*
 * Adds Android process, package and OS details to the crash metadata built by the shared provider,
 * calling the base first in each override. Before sending, an unhandled crash passes only when it
 * carries a minidump and no managed exception. Such a crash gets a placeholder exception and a
 * native wrapper SDK name.
 */
using System.Diagnostics;
using BB.Crashes;
using BB.Crashes.Metadata;
using Android.Content;
using Android.OS;

namespace BB.XA.Crashes;

internal sealed class AndroidCrashMetadataProvider : CrashMetadataProvider
{
	private readonly Android.Content.PM.PackageInfo _packageInfo;

	public AndroidCrashMetadataProvider(Context context, ICrashHandlerUtils crashHandlerUtils)
		: base(crashHandlerUtils)
	{
		// Package info is read once at construction. Flags of 0 request no extra sections, which
		// is enough for the version name and code.
		_packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
	}

	protected override void PopulateDetailsMetadata(CrashDetailsMetadata metadata)
	{
		base.PopulateDetailsMetadata(metadata);

		Process currentProcess = Process.GetCurrentProcess();
		metadata.CrashErrorType = CrashErrorType.Xamarin;
		metadata.ProcessId = currentProcess.Id;
		metadata.ProcessName = currentProcess.ProcessName;
	}

	protected override void PopulateDeviceMetadata(CrashDeviceMetadata metadata)
	{
		base.PopulateDeviceMetadata(metadata);

		metadata.AppVersion = _packageInfo.VersionName;
		metadata.AppBuild = _packageInfo.VersionCode.ToString();
		metadata.SdkName = "custom.android";
		metadata.SdkVersion = "1.0.0";
		metadata.OsName = "Android";
		metadata.OsVersion = Build.VERSION.Release;
		metadata.Model = Build.Model;

		// Not an official tech, but this is the same approach the Xamarin App Center.
		metadata.WrapperSdkName = "appcenter.xamarin";
	}

	protected override bool ModifyBeforeSending(CrashMetadata metadata)
	{
		bool send = base.ModifyBeforeSending(metadata);

		if (send && metadata.Unhandled)
		{
			bool minidumpCrash = metadata.Exception == null && metadata.Minidump != null;
			if (minidumpCrash)
			{
				metadata.Exception = new CrashExceptionMetadata
				{
					Type = "minidump",
					StackTrace = string.Empty
				};
				metadata.Device.WrapperSdkName = "custom.ndk";
				metadata.Details.CrashTime = null; // It is better to rely on the "when the minidump was collected" time.
			}

			// For example, an unhandled crash with a managed exception ends here with send set to
			// false. A handled crash keeps the base decision.
			send = minidumpCrash;
		}

		return send;
	}
}
