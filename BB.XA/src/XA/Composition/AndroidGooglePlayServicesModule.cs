/*
 * Registers the Google advertising id service and one shared GooglePlayDeviceInfoRequestComposer
 * that serves as both the device-info request composer and a platform service initializer.
 */
using BB.Features.Communication.Authentication;
using BB.Features.Composition.Infra;
using BB.XA.GooglePlayServices;
using Ioc;

namespace BB.XA.Composition
{
	public class AndroidGooglePlayServicesModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			container.Register<GoogleAdvertisingIdService>();
			container
				.Register<GooglePlayDeviceInfoRequestComposer>()
				.As<IDeviceInfoRequestComposer>()
				.As<Environment.IPlatformServiceInitializer>()
				.SingleInstance();
		}
	}
}
