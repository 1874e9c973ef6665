/*
 * Declares the view of a whole bingo card: the views of its cells, its bingo button, placeholders
 * for overlays such as the bad bingo countdown, and setters for card-wide states such as good or
 * bad bingo and freeze. Render nodes for daubs and feature mods are handed in through the
 * Set...RenderNode calls. It also gives sizes for regular, small and mobile layouts and builds a
 * pop animation action.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Nodes;
using BB.Features.Inventory.CollectionItems.Views;
using System.Collections.Generic;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

// ReSharper disable once CheckNamespace
namespace BB.Bingo.RoomBasis.BingoCards.Card;

public interface ICardView : BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner {
    IReadOnlyList<ICardCellView> CellsViews { get; }
    bool IsBingoButtonSupported { get; }
    IBingoButtonView BingoButtonView { get; }
    ICollectionItemPreviewWidgetView CollectionItemPreviewWidgetView { get; }

    RenderStatesNode UnderDauberPlaceholder { get; }
    ContainerNode BingoPlaceholder { get; }
    ContainerNode BadBingoCountdownPlaceholder { get; }
    ContainerNode OverNumPlaceholder { get; }
    ContainerNode CardBackgroundHolder { get; }

    Monosyne.Vector2D LayoutScale { get; set; }
    Monosyne.IFramePulse FramePulse { get; }
    bool Visible { get; set; }
    /// <summary>
    /// Write-only here, unlike Visible.
    /// </summary>
    bool Enabled { set; }
    bool IsCardUnfreezing { get; }

    /// <summary>
    /// isSmallMode picks between two sizes; GetMobileCardSize is a separate third size.
    /// </summary>
    Monosyne.Size GetCardSize(bool isSmallMode);
    Monosyne.Size GetMobileCardSize();

    /// <summary>
    /// Returns an interval action instead of playing it, so the caller decides when it runs.
    /// </summary>
    AbstractIntervalAction GetPopAnimationAction(bool enabled, bool isNewCollectionItem);

    void SetDaubRenderNode(GridCoverRenderNodeBase node);
    void SetFeatureModsRenderNode(GridCoverRenderNodeBase node);

    void SetGoodBingo();
    void SetBadBingo();
    void SetCardFreeze();
    void RemoveCardFreeze();
    void DeactivateBingoButton();
    void SetBingoButton(IBingoButtonView button);
    void SetCollectionItemAchieved(ICollectionItemAchievedView collectionItemAchievedView);
    /// <summary>
    /// Takes a collection item view together with a color correction node.
    /// </summary>
    void SetShadowCard(ICollectionItemView collectionItemView, ColorCorrectionNode colorNode);
    void SetCollectionItemPreviewWidget(ICollectionItemPreviewWidgetView collectionItemPreviewWidgetView);
}
