/*
 * Declares the visual side of one card cell: its text, its daub and mod cover nodes, its dauber
 * view, alert and highlight effects, and queued changes to visibility and text. ICardCell's events
 * of the same names add the cell, and for clicks the press initiator, to what these carry.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Views;
using BB.Features.Inventory.CustomDaubers.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell;

public interface ICardCellView {
    event Action Clicked;
    event Action<CardCellTextStyle> TextStyleChanged;
    /// <summary>
    /// Same Size type that IDaubApplierStrategy.LoadDauberViewAsync takes.
    /// </summary>
    Monosyne.Size DauberSize { get; }
    RenderNodeColorInfo DaubCoverNode { get; set; }
    RenderNodeColorInfo ModCoverNode { get; set; }
    RenderNodeColorInfo StaticModCover { get; set; }

    Monosyne.IFramePulse FramePulse { get; }
    AbstractButtonNode Button { get; }
    bool Enabled { get; set; }
    bool Visible { get; }
    Monosyne.Vector2D WorldPosition { get; }
    Monosyne.Vector2D Position { get; }
    Monosyne.Vector2D LayoutScale { get; set; }

    void QueueVisibility(bool visible);

    IControlComponentHolder GetFeatureModView();

    void SetText(string text);
    void Alert(bool isDaubed);
    void AlertOff();
    void SetModIdle(IPlayableContentView view);
    void SetStaticModIdle(IPlayableContentView view);

    void SetDauber(ICustomDauberView view);

    /// <summary>
    /// Each Queue call here has a matching DeQueue call that withdraws it.
    /// </summary>
    void QueueHideText();
    void DeQueueHideText();
    void QueueDaubText();
    void DeQueueDaubText();

    /// <summary>
    /// Receives the occurrence and validity flags together; ICardCell exposes the same pair as
    /// IsOccurred and IsValidDaubed.
    /// </summary>
    void ActivateDaub(bool isOccurred, bool isValidDaub);
    void DeactivateDaub();

    /// <summary>
    /// Async and cancellable, unlike the synchronous ResetHighlight.
    /// </summary>
    Task HighlightAsync(CancellationToken token);
    void ResetHighlight();
}
