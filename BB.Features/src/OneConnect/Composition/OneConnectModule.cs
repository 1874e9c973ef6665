/*
 * Composes IOneConnect from RestOneConnect wrapped in three decorators: the facade, an
 * active-object decorator, and a fade-game decorator. It also registers the settings, the dialog
 * retry text, and a single BingoBlitzOneConnectSettings.
 */
using BB.Features.Composition.Infra;
using Browser.Ng.Dialogs;
using DynamicConfig;
using Ioc;
using OneConnect;
using BB.OneConnect;

namespace BB.Features.OneConnect.Composition
{
	public class OneConnectModule : ICompositionModule
	{
		public void Load(ContainerBuilder container) {
			container.RegisterForDecorating<IOneConnect, RestOneConnect>()
				.SingleInstance();

			container.RegisterDecorator<IOneConnect, OneConnectFacade>();

			// The active-object decorator is given the platform's main-thread TaskScheduler, taken
			// from the resolved IPlatform.
			container.RegisterDelegateDecorator<IOneConnect>((r, instance) =>
				new OneConnectActiveObjectDecorator(instance, r.Resolve<Monosyne.Platform.IPlatform>().MainThreadEnvironment.TaskScheduler));

			container.RegisterDecorator<IOneConnect, OneConnectFadeGameDecorator>();

			container.Register<OneConnectSettingsBuilder>();
			// Each resolution asks OneConnectSettingsBuilder for a fresh Build result.
			container.RegisterDelegate<IOneConnectSettings>(c => c.Resolve<OneConnectSettingsBuilder>().Build());

			container.RegisterDelegate(c => new DialogMessages
			{
				RetryMessage = "Retry"
			});

			container.Register<IBingoBlitzOneConnectSettings, BingoBlitzOneConnectSettings>()
				.SingleInstance();
		}
	}
}
