/*
 * Plays mission-reward animations on the drawing editor popup for the given reward models, and can
 * be cancelled through the token.
 */
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Models.Rewards;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.Coloring.Common.DrawingEditor.Common;

internal interface IColoringDrawingEditorAnimator
{
	Task AnimateMissionRewardsAsync(IColoringDrawingEditorPopupView drawingEditorPopupView, RewardModel[] rewardViewModels, CancellationToken cancellationToken);
}
