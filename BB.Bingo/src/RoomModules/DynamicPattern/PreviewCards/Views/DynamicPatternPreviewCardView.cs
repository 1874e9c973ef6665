/*
 * A preview card view that adds dynamic-pattern tiles on top of the base preview cells. The
 * constructor finds the indexed tile, shadow and mode nodes once and keeps them in dictionaries.
 * Later calls look nodes up by index, so an index with no matching node throws
 * KeyNotFoundException. Free-space cells and daubed tiles also switch their shadow node off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.DynamicPattern.PreviewCards.Views;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DynamicPattern.PreviewCards.Views
{
  internal class DynamicPatternPreviewCardView : PreviewCardView, IDynamicPatternPreviewCardView
  {
    private readonly Dictionary<int, IDynamicPatternPreviewCardTileComponent> _previewCardTiles;
    private readonly Dictionary<int, ControlNode> _shadowCardTiles;
    private readonly Dictionary<int, ControlNode> _extraZoneModes;
    private readonly IControlComponentHolder _extraZoneStates;
    
    public DynamicPatternPreviewCardView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<AbstractNode, IPreviewCardCellComponent> previewCardCellViewComponentFactory, Func<AbstractNode, IDynamicPatternPreviewCardTileComponent> previewCardTileComponentFactory) : base(rootNode, contentManager, previewCardCellViewComponentFactory)
    {
      // Each "tile_" node is wrapped in a tile component from the factory and stored under the
      // index FindIndexed gives it.
      _previewCardTiles = _rootNode.FindIndexed<AbstractNode>("tile_").ToDictionary(kvp => kvp.Key, kvp => previewCardTileComponentFactory(kvp.Value));
      // Shadow nodes use the same indices as the tiles, so both dictionaries are indexed together.
      _shadowCardTiles = _rootNode.FindIndexed<ControlNode>("rt_tile_");
      _extraZoneModes = _rootNode.FindIndexed<ControlNode>("mode_");
      _extraZoneStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("extra_zone");
    }
    
    public void SetupCells(IReadOnlyCollection<ICardCell> cells)
    {
      SetupPreviewCardCells(cells);
      
      // Free-space cells get an empty tile with no shadow, while every other cell keeps the
      // default the base setup gives it.
      foreach (var cell in cells)
      {
        if (cell.PressInitiator == CellPressInitiator.FreeSpace)
        {
          _previewCardTiles[cell.Index].SetEmptyTile();
          _shadowCardTiles[cell.Index].ToState("off");
        }
      }
    }
    
    public void SetExtraZone(int itemCount)
    {
      // Picks the named state from the count, for example 3 gives "items_3", so a state must exist
      // for each count used.
      _extraZoneStates.ToState($"items_{itemCount}");
    }
    
    public void ShowExtraZoneMode(int index)
    {
      _extraZoneModes[index].ToState("show");
    }
    
    public void SetModeTile(int tileIndex, int mode)
    {
      _previewCardTiles[tileIndex].SetModeTile(mode);
    }
    
    public void SetEmptyModeTile(int tileIndex)
    {
      _previewCardTiles[tileIndex].SetEmptyModeTile();
    }
    
    public void DaubTile(int tileIndex)
    {
      _previewCardTiles[tileIndex].DaubTile();
      // Daubing hides the shadow as well, the same as a free-space tile.
      _shadowCardTiles[tileIndex].ToState("off");
    }
    
    public void SetItemTile(int tileIndex)
    {
      _previewCardTiles[tileIndex].SetItemTile();
    }
  }
}
