using System;
using System.Net.Http;
using BB.Features.Composition.Infra;
using BB.Features.VideoAds.SdkProxy;

namespace BB.XA.VideoAds
{
	public class AndroidVideoAdsModule : ICompositionModule
	{
		public void Load(Ioc.ContainerBuilder builder)
		{
			// One proxy per "Authenticated" scope, built with the HTTP client factory named
			// "TelraniaHttp".
			builder
				.RegisterForDecorating<IVideoAdsSdkProxy, AndroidVideoAdsSdkProxy>()
				.WithResolveNamedParameter(typeof(Func<HttpClient>), "TelraniaHttp")
				.InstancePerMatchingLifetimeScope("Authenticated");
		}
	}
}
