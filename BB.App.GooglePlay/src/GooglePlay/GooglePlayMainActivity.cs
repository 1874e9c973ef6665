using System.Collections.Generic;
using Android.App;
using BB.Features.Composition.Infra;
using BB.XA;

namespace BB.App.GooglePlay
{
	/// <summary>
	/// The launcher activity: hands MainActivity the Google Play platform modules, made once per
	/// activity with the application's early bootstrapper.
	/// </summary>
	[Activity(Label = "@string/app_name", Icon = "@mipmap/icon", RoundIcon = "@mipmap/icon_round", MainLauncher = true)]
	public class GooglePlayMainActivity : MainActivity
	{
		private GooglePlayPlatformModule _platformModule;

		private GooglePlayPlatformModule PlatformModule =>
			_platformModule ??= new GooglePlayPlatformModule(this, ((MainApplication)Application).EarlyBootstrapper);

		protected override IEnumerable<ICompositionModule> PlatformModules => PlatformModule.AdditionalModules;

		protected override IEnumerable<ICompositionModule> InitialModules => PlatformModule.InitialModules;
	}
}
