/*
 * Plays the dice throw animation for a known roll result and completes once the dice has landed.
 * The face is set first. The dice then travels from the start placeholder to the land placeholder
 * while its start action plays, continues from land to finish while its rolling action plays, and
 * ends with the land action. The game-speed flag in the data facade picks the fast or normal
 * variants of the start and rolling actions.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Animators
{
	internal class DiceRollAnimator : IDiceRollAnimator
	{
		#region Private fields

		private readonly IDiceMinigameDataFacade _dataFacade;

		#endregion

		#region Constructor

		public DiceRollAnimator(IDiceMinigameDataFacade dataFacade)
		{
			_dataFacade = dataFacade;
		}

		#endregion

		#region Interface implementation

		public async Task AnimateAsync(IMinigameView view,
		                               int rollResult,
		                               CancellationToken token)
		{
			// Set before any motion so the face shown at landing matches rollResult.
			view.ThrowingDiceView.SetDiceFace(rollResult);

			AbstractIntervalAction startRollAction = _dataFacade.GameSpeedIncreased
			                                         ? view.ThrowingDiceView.GetStartFastMovingAction()
			                                         : view.ThrowingDiceView.GetStartMovingAction();

			AbstractIntervalAction rollAction = _dataFacade.GameSpeedIncreased
			                                    ? view.ThrowingDiceView.GetFastMovingAction()
			                                    : view.ThrowingDiceView.GetMovingAction();

			// The move lasts exactly as long as the start action, so position and spin finish the
			// first phase together; the second move below is matched to the rolling action in the
			// same way.
			LinearMoveFromToObjectAction moveToPointToPoint =
				new LinearMoveFromToObjectAction(view.ThrowingDiceView.Content,
				                                 view.StartRollPlaceholder,
				                                 view.LandRollPlaceholder,
				                                 startRollAction.DurationInMilliseconds);

			LinearMoveFromToObjectAction moveFromPointToPoint =
				new LinearMoveFromToObjectAction(view.ThrowingDiceView.Content,
				                                 view.LandRollPlaceholder,
				                                 view.FinishRollPlaceholder,
				                                 rollAction.DurationInMilliseconds);

			// The three phases run one after another, advanced by the view's frame pulse, and the
			// token is passed along so the run can be cancelled.
			await ActionUtils.StartActionAsync(new Sequence(new Parallel(moveToPointToPoint,
			                                                             startRollAction),
			                                                new Parallel(moveFromPointToPoint,
			                                                             rollAction),
			                                                view.ThrowingDiceView.GetLandAction()),
			                                   view.FramePulse,
			                                   token);
		}

		#endregion
	}
}
