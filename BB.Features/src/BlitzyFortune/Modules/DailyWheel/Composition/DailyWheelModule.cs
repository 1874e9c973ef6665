/*
 * Registers the daily wheel controller, five view types, the view factory and the converter with
 * the container. The view registrations are marked ExternallyOwned, which leaves their lifetime to
 * the code using them. The factory and converter keep the container's default ownership.
 */
using BB.Features.BlitzyFortune.Modules.DailyWheel.Common;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Views;
using BB.Features.Composition.Infra;

using Ioc;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Composition {
	
	internal class DailyWheelModule : ICompositionModule {
		
		public void Load(ContainerBuilder container) {
			container.RegisterController<DailyWheelController>();
			container.Register<IInnerWheelView, InnerWheelView>().ExternallyOwned();
			container.Register<IOuterWheelView, OuterWheelView>().ExternallyOwned();
			container.Register<IWedgeView, WedgeView>().ExternallyOwned();
			container.Register<ITopWedgeView, TopWedgeView>().ExternallyOwned();
			container.Register<IEliteBannerView, EliteBannerView>().ExternallyOwned();
			container.Register<IDailyWheelViewFactory, DailyWheelViewFactory>();
			container.Register<IDailyWheelConverter, DailyWheelConverter>();
		}
	}
}
