/*
 * Registers the Bff module's services in the dependency container: the module controller and its
 * factory, the data converter, the info provider, the bundles discount provider, the tooltip
 * providers and analytics. Most entries are plain interface-to-class mappings, while the info
 * provider and the discount provider get a scoped lifetime or priority handling.
 */
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Features.City.Models;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.Bff
{
	internal class BffModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<IModuleControllerFactory, ModuleControllerFactory<BffModuleController, IBffModuleInfoProvider>>();

			builder.RegisterController<BffModuleController>();

			builder.Register<IBffModuleDataConverter, BffModuleDataConverter>();

			// One instance serves both interfaces and is shared within the lifetime scope tagged
			// "Bingo" (the name of BingoRoomModeId.Bingo), so collector and info-provider
			// consumers see the same state.
			builder.Register<BffModuleInfoProvider>()
			       .As<IBffModuleInfoProvider>()
			       .As<IModuleCollector>()
			       .InstancePerMatchingLifetimeScope(nameof(BingoRoomModeId.Bingo));
			
			// The key "BundlesDiscountProvider" must match the one on the next line and the one
			// BffModuleController passes to RegisterItemFor.
			builder.RegisterWithResolveByPriority<IBundlesDiscountProvider, BundlesDiscountProviderPriority>("BundlesDiscountProvider");
			builder.RegisterByPriority<IBundlesDiscountProvider, BundlesDiscountProvider, BundlesDiscountProviderPriority>("BundlesDiscountProvider", BundlesDiscountProviderPriority.Default);

			builder.Register<Tooltips.IModeSelectorTooltipProvider, Tooltips.ModeSelectorTooltipProvider>();

			builder.Register<Tooltips.TooltipsStatusProviders.IPiggyBffTooltipStatusProvider,
			                 Tooltips.TooltipsStatusProviders.PiggyBffTooltipStatusProvider>();

			builder.Register<Tooltips.TooltipsStatusProviders.ICardDiscountBffTooltipStatusProvider,
			                 Tooltips.TooltipsStatusProviders.CardDiscountBffTooltipStatusProvider>();
			
			builder.Register<IBffAnalytics, BffAnalytics>();
		}
	}
}
