/*
 * When Load is called, registers the wheel feature's path resolvers, views, view factories and
 * converter in the container builder. It then loads every nested module listed by WheelsModules
 * into the same builder.
 */
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using BB.Features.Composition.Infra;
using BB.Utils;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Composition
{
	internal class WheelsModule : ICompositionModule
	{
		public void Load(ContainerBuilder container)
		{
			// Each path resolver is also registered as IBlitzyFortuneBundleIdProvider, so that
			// interface gets two registrations from this module.
			container.Register<WheelsPathResolver>()
				.As<IWheelsPathResolver>()
				.As<IBlitzyFortuneBundleIdProvider>();

			container.Register<WheelsBannersPathResolver>()
				.As<IWheelsBannersPathResolver>()
				.As<IBlitzyFortuneBundleIdProvider>();

			// Both views are marked ExternallyOwned, unlike the factories and converter below.
			container.Register<IInnerWheelView, InnerWheelView>()
				.ExternallyOwned();

			container.Register<IFlyItemView, FlyItemView>()
				.ExternallyOwned();

			container.Register<IWheelsViewFactory, WheelsViewFactory>();
			container.Register<IWedgesViewFactory, WedgesViewFactory>();
			container.Register<IFlyItemsViewFactory, FlyItemsViewFactory>();

			container.Register<IWheelsConverter, WheelsConverter>();

			// Nested modules load only after all the registrations above, into the same builder.
			new WheelsModules().Modules.ForEach(m => m.Load(container));
		}
	}
}
