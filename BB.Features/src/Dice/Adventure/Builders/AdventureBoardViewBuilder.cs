/*
 * Builds the adventure board on top of the shared board builder. Tiles whose action raises or
 * lowers adventure progress become an UpdateProgressTileComponent with an icon from the adventure
 * views factory, and every other tile goes to the base builder. When the board is finished without
 * an appear animation, the board and its progress tiles switch straight to their static state.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Adventure.Extensions;
using BB.Features.Dice.Adventure.Factories;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.GetData.Actions;
using BB.Logging;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.Dice.Adventure.Builders;

internal class AdventureBoardViewBuilder : BoardViewBuilderBase
{
	private static readonly Logger Log = LogManager.Default.GetLogger("AdventureBoardViewBuilder", LogCategory.Bingo);

	private readonly IAdventureViewsFactory _adventureViewsFactory;

	public AdventureBoardViewBuilder(IDiceMinigameViewsFactory minigameViewsFactory, IAdventureViewsFactory adventureViewsFactory, IDiceBoardRewardViewFactory diceBoardRewardViewFactory, Data.IAdventureMinigameContext context)
		: base(context, minigameViewsFactory, diceBoardRewardViewFactory)
	{
		_adventureViewsFactory = adventureViewsFactory;
	}

	/// <summary>
	/// The tile kind comes from the runtime type of the tile's action. The icon load is passed as a
	/// lambda, so the factory call only runs inside CreateUpdateProgressTileAsync, and
	/// Facade.ThemeName is read at that point.
	/// </summary>
	protected override Task<IOperationResult<ITileComponent>> CreateTileAsync(IBoardView boardView, TileModel tileModel, IList<ContainerNode> tileNodes, CancellationToken token)
	{
		TileActionModel action = tileModel.Action;
		if (!(action is IncreaseAdventureProgressTileActionModel increaseAdventureProgressTileActionModel))
		{
			if (action is DecreaseAdventureProgressTileActionModel decreaseAdventureProgressTileActionModel)
			{
				return CreateUpdateProgressTileAsync(boardView, tileNodes, decreaseAdventureProgressTileActionModel.SkinType, tileModel, () => _adventureViewsFactory.CreateDecreaseAdventureProgressIconViewAsync(Facade.ThemeName, token), "Failed to create decrease adventure progress icon");
			}
		}
		else
		{
			return CreateUpdateProgressTileAsync(boardView, tileNodes, increaseAdventureProgressTileActionModel.SkinType, tileModel, () => _adventureViewsFactory.CreateIncreaseAdventureProgressIconViewAsync(Facade.ThemeName, token), "Failed to create increase adventure progress icon");
		}
		// This path covers any action that is neither progress type, including a null action,
		// because both type tests fail on null.
		return base.CreateTileAsync(boardView, tileModel, tileNodes, token);
	}

	/// <summary>
	/// With an appear animation nothing is shown here. Without one, the board and the progress
	/// tiles of both action types go to static display at once.
	/// </summary>
	protected override void FinishBoardBuilding(IBoardView boardView, bool withAppearAnimation)
	{
		if (!withAppearAnimation)
		{
			boardView.ShowStatic();
			boardView.GetTileComponents<UpdateProgressTileComponent>(Facade.Board.Tiles, TileActionType.IncreaseAdventureProgress, TileActionType.DecreaseAdventureProgress).ForEach(delegate(UpdateProgressTileComponent t)
			{
				t.ShowStatic();
			});
		}
	}

	protected override Task<bool> SetUpBoardAsync(IBoardView boardView, CancellationToken token)
	{
		return Task.FromResult(result: true);
	}

	protected override void CustomizeTile(ITileComponent tile, TileModel tileModel)
	{
	}

	/// <summary>
	/// Awaits the icon first. If the load is cancelled, it logs the given message and returns an
	/// empty result, so no tile component is built. Otherwise the container node is matched by the
	/// tile's index among tileNodes.
	/// </summary>
	private static async Task<IOperationResult<ITileComponent>> CreateUpdateProgressTileAsync(IBoardView boardView, IList<ContainerNode> tileNodes, UpdateProgressSkinType skinType, TileModel tileModel, System.Func<Task<IOperationResult<BB.Assets.IContentView>>> iconViewFunc, string errorMessage)
	{
		IOperationResult<BB.Assets.IContentView> operationResult = await iconViewFunc();
		if (operationResult.IsCancelled)
		{
			Log.Error(errorMessage);
			return new OperationResult<ITileComponent>();
		}
		ContainerNode containerNode = BoardViewBuilderBase.FindTileNodeByIndex(tileNodes, tileModel.Index);
		return new OperationResult<ITileComponent>(new UpdateProgressTileComponent(boardView.Content, containerNode, skinType, tileModel.Type, tileModel.Index, operationResult.Result));
	}
}
