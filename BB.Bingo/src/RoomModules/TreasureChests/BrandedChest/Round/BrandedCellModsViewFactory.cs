/*
 * Decorates the cell views produced by another factory. Each idle, show and pick request first
 * awaits the base factory. Only for BrandedTreasure with a completed load does it then build a
 * decoration path from the currently selected bundle's chest resource name. That decoration is
 * downloaded and placed into the loaded view, and the base operation is then returned unchanged.
 * Hide and fly requests are forwarded untouched.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.TreasureChests.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.TreasureChests.BrandedChest.Round
{
	/// <summary>
	/// Wraps another cell view factory and adds the downloaded sponsor decoration to the idle, show
	/// and pick views of BrandedTreasure cells; other modifiers pass through unchanged.
	/// </summary>
	internal class BrandedCellModsViewFactory : ICellModsViewFactory
	{
		/// <summary>
		/// Inner factory whose operations are returned to callers, decorated or not.
		/// </summary>
		private readonly ICellModsViewFactory _baseViewFactory;
		/// <summary>
		/// Read on every decorated call, so the bundle selected at that moment picks the artwork.
		/// </summary>
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly ITreasureChestsPathResolver _treasureChestsPathResolver;


		public BrandedCellModsViewFactory(
			ICellModsViewFactory baseViewFactory, 
			IBffModuleInfoProvider bffModuleInfoProvider,
			ICreateResourceCommand createResourceCommand,
			ITreasureChestsPathResolver treasureChestsPathResolver)
		{
			_baseViewFactory = baseViewFactory;
			_bffModuleInfoProvider = bffModuleInfoProvider;
			_createResourceCommand = createResourceCommand;
			_treasureChestsPathResolver = treasureChestsPathResolver;
		}


		public async Task<Core.OperationResult<IPlayableContentView>> GetIdleViewAsync(BingoModifiers mod, CancellationToken token)
		{
			// The base view must finish loading first, because the decoration is inserted into its
			// content tree.
			var baseViewLoadOperation = await _baseViewFactory.GetIdleViewAsync(mod, token);

			// The decoration is applied to Result only when the base load
			// completed.
			if (mod == BingoModifiers.BrandedTreasure && baseViewLoadOperation.IsCompleted)
			{
				// Idle uses a decoration chosen by the bundle level, while show and pick share one
				// generic decoration.
				var resourceNme = _treasureChestsPathResolver.ResolveInRoundChestDecorationPath(
					_bffModuleInfoProvider.SelectedBundle.Chest.BffChestDecorationResourceName,
					_bffModuleInfoProvider.SelectedBundle.Level);

				// Awaited before returning, so the caller receives the view with the decoration
				// already attached when the download succeeded.
				await DecorateAsync(resourceNme, baseViewLoadOperation.Result, token);
			}

			// The same operation object is returned, so a failed decoration download never changes
			// the reported status.
			return baseViewLoadOperation;
		}

		public Task<Core.OperationResult<IPlayableContentView>> GetHideViewAsync(BingoModifiers mod, CancellationToken token)
		{
			// Hide views get no decoration and are forwarded without awaiting.
			return _baseViewFactory.GetHideViewAsync(mod, token);
		}

		public async Task<Core.OperationResult<IPlayableContentView>> GetShowViewAsync(BingoModifiers mod, CancellationToken token)
		{
			var baseViewLoadOperation = await _baseViewFactory.GetShowViewAsync(mod, token);

			if (mod == BingoModifiers.BrandedTreasure && baseViewLoadOperation.IsCompleted)
			{
				// A resource name such as "x" gives
				// "dynamic/features/bingo_modules/chests_decorations/x/generic_decoration.object".
				var resourceName = _treasureChestsPathResolver.ResolveBffChestDecorationPath(_bffModuleInfoProvider.SelectedBundle.Chest.BffChestDecorationResourceName);
				await DecorateAsync(resourceName, baseViewLoadOperation.Result, token);
			}

			return baseViewLoadOperation;
		}

		public async Task<Core.OperationResult<IModPickAnimView>> GetPickViewAsync(BingoModifiers mod, CancellationToken token)
		{
			var baseViewLoadOperation = await _baseViewFactory.GetPickViewAsync(mod, token);

			if (mod == BingoModifiers.BrandedTreasure && baseViewLoadOperation.IsCompleted)
			{
				var resourceName = _treasureChestsPathResolver.ResolveBffChestDecorationPath(_bffModuleInfoProvider.SelectedBundle.Chest.BffChestDecorationResourceName);
				// The pick view is passed to the same helper as a playable content view, so it is
				// decorated the same way as show.
				await DecorateAsync(resourceName, baseViewLoadOperation.Result, token);
			}

			return baseViewLoadOperation;
		}

		public Task<Core.OperationResult<IModFlyAnimView>> GetFlyViewAsync(BingoModifiers mod, CancellationToken token)
		{
			// Fly views are passed through undecorated.
			return _baseViewFactory.GetFlyViewAsync(mod, token);
		}


		/// <summary>
		/// Downloads the decoration and scales it into the "reward_icon_ph" container; a failed
		/// download is ignored and the view stays as loaded.
		/// </summary>
		private async Task DecorateAsync(string decorationPath, IPlayableContentView modView, CancellationToken token)
		{
			// The caller's token is passed along, so cancelling the view request also cancels the
			// decoration download.
			var loadDecoratedResourceOperation = await _createResourceCommand.ExecuteAsync<BB.Features.Resources.Remote.RemoteResourceContentView>(decorationPath, DownloadSettings.Default, token);
			if (loadDecoratedResourceOperation.IsCompleted)
				modView.Content.FindById<ContainerNode>("reward_icon_ph").AddWithScaling(loadDecoratedResourceOperation.Result);
		}
	}
}
