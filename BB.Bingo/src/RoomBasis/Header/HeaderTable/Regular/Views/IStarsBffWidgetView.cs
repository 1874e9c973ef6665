/*
 * Declares the stars widget: a Clicked event, an immediate SetState from a stars amount, and an
 * async, cancellable ChangeStateAsync to a milestone.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Common;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.Regular.Views;

internal interface IStarsBffWidgetView : IContentView {
    event Action Clicked;
    Task ChangeStateAsync(int milestone, CancellationToken token);
    void SetState(int starsAmount);
}
