/*
 * Builds the round-summary chest view for the branded chest mod on top of ChestsStateBase. It
 * first asks the mods summary view factory for the Treasure summary view. Only if that succeeds
 * does it download a remote decoration, named by the selected bundle's chest, and scale it into
 * the view's "reward_icon_ph" container. The view operation is returned either way, so the base
 * class sees the view factory's success or failure unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomModules.TreasureChests.Common;
using BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary;
using BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.TreasureChests.BrandedChest.RoundSummary
{
	internal class BrandedChestsState : ChestsStateBase
	{
		private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
		private readonly IBffModuleInfoProvider _infoProvider;
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly ITreasureChestsPathResolver _treasureChestsPathResolver;


		public BrandedChestsState(
			ChestStateParameters parameters,
			IRoundSummaryRewardsAnimationsFactory animationsFactory,
			IUiFactory uiFactory,
			IModsSummaryViewFactory modsSummaryViewFactory,
			IRoundSummaryCollectItemsHandler[] itemsHandlers,
			IBffModuleInfoProvider infoProvider,
			ICreateResourceCommand createResourceCommand,
			ITreasureChestsPathResolver treasureChestsPathResolver)
			: base(parameters, animationsFactory, uiFactory, itemsHandlers)
		{
			_modsSummaryViewFactory = modsSummaryViewFactory;
			_infoProvider = infoProvider;
			_createResourceCommand = createResourceCommand;
			_treasureChestsPathResolver = treasureChestsPathResolver;
		}


		public override int Order => 72;


		protected override async Task<Core.OperationResult<IChestPartialView>> LoadChestViewAsync(CancellationToken token)
		{
			// The Treasure modifier is requested, not BrandedTreasure, so this state reuses the
			// same summary view and only adds a decoration to it.
			var createViewOperation = await _modsSummaryViewFactory.GetSummaryViewAsync<IChestPartialView>(BingoModifiers.Treasure, token);

			if (createViewOperation.IsCompleted)
			{
				// A bundle must already be selected here, because SelectedBundle.Chest is read
				// without a null check.
				var resourceName = _infoProvider.SelectedBundle.Chest.BffChestDecorationResourceName;
				// For a resource name "gold" this gives
				// "dynamic/features/bingo_modules/chests_decorations/gold/summary_generic_decoration.object".
				var resourcePath = _treasureChestsPathResolver.ResolveSummaryChestDecorationPath(resourceName);
				var createResourceOperation = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(resourcePath, DownloadSettings.Default, token);
				// If the decoration download fails, the view is still returned, just without the
				// decoration.
				if (createResourceOperation.IsCompleted)
					createViewOperation.Result.Content.FindById<ContainerNode>("reward_icon_ph").AddWithScaling(createResourceOperation.Result);
			}
			
			// An incomplete view operation is passed through as is, so a failed view load is
			// reported to the caller.
			return createViewOperation;
		}
	}
}
