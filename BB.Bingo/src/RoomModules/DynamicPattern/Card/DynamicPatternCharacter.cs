/*
 * Moves a character sprite over a dynamic pattern card. It can place the character on a spawn
 * square, loop a random spawn animation along the bottom row until cancelled, or walk it along a
 * path one square at a time while the next square is collected. CurrentPosition, an animation map
 * index, links these calls: movement starts from the square where spawning left the character.
 * Both loops keep their linked token sources, so StopCurrentAnimation can cancel whichever is
 * running and snap the sprite back to CurrentPosition. Footstep sounds alternate between two
 * clips.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.DynamicPattern.Card.Views;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DynamicPattern.Card
{
	internal class DynamicPatternCharacter : IDynamicPatternCharacter
	{
		private readonly IDynamicPatternCardView _cardView;
		private readonly IDynamicPatternCharacterView _characterView;
		private readonly IBingoSoundPlayer _soundPlayer;
		private readonly Random _random;

		/// <summary>
		/// Toggled between 0 and 1 by GetNextSoundStepIndex; it starts at 0, so the first step
		/// plays "sound_step_1".
		/// </summary>
		private int _currentSoundStepIndex;

		/// <summary>
		/// Each of these is replaced on every call of its loop and cancelled by
		/// StopCurrentAnimation; the caller's token also cancels it, because the sources are
		/// linked.
		/// </summary>
		private CancellationTokenSource _spawnTokenSource;
		private CancellationTokenSource _movementTokenSource;

		public DynamicPatternCharacter(IDynamicPatternCardView cardView,
		                               IDynamicPatternCharacterView characterView,
		                               IBingoSoundPlayer soundPlayer,
		                               Random random)
		{
			_cardView = cardView;
			_characterView = characterView;
			_soundPlayer = soundPlayer;
			_random = random;
		}

		/// <summary>
		/// Only this class sets this flag, and the shown code only ever sets it to true.
		/// </summary>
		public bool IsAwaitingForSpawnFinished { get; private set; }
		public bool IsMovementInterrupted { get; private set; }
		public int CurrentPosition { get; private set; }

		public void SpawnCharacter(DynamicPatternPathSquareModel freeSpawn)
		{
			IsAwaitingForSpawnFinished = true;

			// Movement later looks up this index in the path to decide where walking starts.
			CurrentPosition = freeSpawn.AnimationMapIndex;
			_characterView.SetCharacterPosition(_cardView.GetCharacterLayerPosition(CurrentPosition));
		}

		public async Task StartAwaitingForSpawnAsync(IReadOnlyList<DynamicPatternPathSquareModel> spawns,
		                                             CancellationToken token)
		{
			_spawnTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);

			// Only bottom-row squares are candidates; with Dimension 5 that is RowIndex 4. At
			// least one must exist, because the loop indexes this list with Random.Next(Count).
			var awaitingSpawns = spawns.Where(s => s.RowIndex == s.Dimension - 1).ToList();

			while (!_spawnTokenSource.Token.IsCancellationRequested)
			{
				var randomSpawn = awaitingSpawns[_random.Next(awaitingSpawns.Count)];

				CurrentPosition = randomSpawn.AnimationMapIndex;
				_characterView.SetCharacterPosition(_cardView.GetCharacterLayerPosition(CurrentPosition));

				// Squares in the left half, middle included, face right. With Dimension 5, 5 / 2 =
				// 2, so columns 0 to 2 face right and columns 3 and 4 face left.
				if (randomSpawn.ColumnIndex <= randomSpawn.Dimension / 2)
					_characterView.TurnCharacterRight();
				else
					_characterView.TurnCharacterLeft();

				_soundPlayer.PlaySound($"sound_step_{GetNextSoundStepIndex()}");

				// Each pass waits for the show animation, then jumps to another random bottom
				// square; only cancellation ends the loop.
				await _characterView.SetShowStateAsync(_spawnTokenSource.Token);
			}
		}

		public async Task StartMovementAsync(DynamicPatternPathModel path,
		                                     bool isBingo,
		                                     bool skipBottomRow,
		                                     CancellationToken token)
		{
			_movementTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);

			IsAwaitingForSpawnFinished = true;
			IsMovementInterrupted = false;

			if (isBingo)
				_soundPlayer.PlaySound("sound_fast_move");

			// The path is trimmed so that it starts at the character's current square. If it
			// stands on the third square, Skip(2) leaves that square and everything after it.
			var animationSquares = path.PathSquares.Skip(path.PathSquares.IndexOf(s => s.AnimationMapIndex == CurrentPosition)).ToList();

			// Steps go between consecutive squares, and walking stops before the first square that
			// is not collected yet.
			for (int i = 0; i < animationSquares.Count - 1; i++)
			{
				var fromSquare = animationSquares[i];
				var toSquare = animationSquares[i + 1];

				if (!toSquare.Collected)
					break;

				// Equal columns count as facing right, so vertical steps keep a right-facing
				// sprite.
				if (fromSquare.ColumnIndex <= toSquare.ColumnIndex)
					_characterView.TurnCharacterRight();
				else
					_characterView.TurnCharacterLeft();

				// With skipBottomRow, a step whose two squares are both on the bottom row is not
				// animated, but the position still advances, so the character jumps along that
				// row.
				if (!skipBottomRow || fromSquare.RowIndex != fromSquare.Dimension - 1 ||
					toSquare.RowIndex != toSquare.Dimension - 1)
				{
					if (isBingo)
						await RunBingoMovementAsync(fromSquare, toSquare, _movementTokenSource.Token);
					else
						await RunRoundMovementAsync(fromSquare, toSquare, _movementTokenSource.Token);
				}

				// The position is updated even when the step was cut short, so a stop snaps the
				// sprite to the target square.
				CurrentPosition = toSquare.AnimationMapIndex;

				if (_movementTokenSource.Token.IsCancellationRequested)
				{
					IsMovementInterrupted = true;
					break;
				}
			}
		}

		/// <summary>
		/// Cancels spawn and movement loops alike and puts the sprite on its logical square in a
		/// static pose, whichever animation was running.
		/// </summary>
		public void StopCurrentAnimation()
		{
			_spawnTokenSource?.Cancel();
			_movementTokenSource?.Cancel();

			_characterView.SetCharacterPosition(_cardView.GetCharacterLayerPosition(CurrentPosition));
			_characterView.SetStaticState();
		}

		/// <summary>
		/// A bingo step plays the fast-forward animation, then shows the train state for the square
		/// it leaves (a RoundMapIndex above zero), then slides the sprite over a span equal to the
		/// fast-forward duration.
		/// </summary>
		private async Task RunBingoMovementAsync(DynamicPatternPathSquareModel fromSquare,
		                                         DynamicPatternPathSquareModel toSquare, CancellationToken token)
		{
			var fastForwardSpawnAction = _characterView.GetFastForwardAction();
			var changeTrainSpawnStateAction =
				new FuncAction(
					() =>
					{
						if (fromSquare.RoundMapIndex > 0)
							_cardView.SetShowTrainState(fromSquare.RoundMapIndex);
					},
					true);
			var characterMovementSpawnAction = ActionHelpers.GetMoveAction(_characterView.Character,
			                                                               _cardView.GetCharacterLayerPosition(
				                                                               fromSquare.AnimationMapIndex),
			                                                               _cardView.GetCharacterLayerPosition(
				                                                               toSquare.AnimationMapIndex),
			                                                               fastForwardSpawnAction.DurationInMilliseconds);
			var movementSequence = new Sequence(fastForwardSpawnAction,
			                                    changeTrainSpawnStateAction,
			                                    characterMovementSpawnAction);

			await movementSequence.StartActionAsync(_cardView.FramePulse, token);
		}

		/// <summary>
		/// A round step sets the start-move state, then plays the move animation and the slide in
		/// parallel with equal duration, then plays a step sound and sets the end-move state.
		/// </summary>
		private async Task RunRoundMovementAsync(DynamicPatternPathSquareModel fromSquare,
		                                         DynamicPatternPathSquareModel toSquare,
		                                         CancellationToken token)
		{
			var characterMoveAction = _characterView.GetMoveAction();
			var characterMovementAction = ActionHelpers.GetMoveAction(_characterView.Character,
			                                                          _cardView.GetCharacterLayerPosition(
				                                                          fromSquare.AnimationMapIndex),
			                                                          _cardView.GetCharacterLayerPosition(
				                                                          toSquare.AnimationMapIndex),
			                                                          characterMoveAction.DurationInMilliseconds);
			var startMovementStateChangeAction = new FuncAction(_characterView.SetStartMoveState, true);
			var endMovementStateChangeAction = new FuncAction(_characterView.SetEndMoveState, true);

			var soundPlayAction = new FuncAction(
				() => { _soundPlayer.PlaySound($"sound_step_{GetNextSoundStepIndex()}"); }, true);

			var parallelAction = new Monosyne.Actions.Parallel(characterMoveAction, characterMovementAction);
			var sequenceAction = new Sequence(startMovementStateChangeAction, parallelAction, soundPlayAction,
			                                  endMovementStateChangeAction);

			await sequenceAction.StartActionAsync(_cardView.FramePulse, token);
		}

		private int GetNextSoundStepIndex()
		{
			// 1 - x flips the value: 0 becomes 1 and 1 becomes 0.
			_currentSoundStepIndex = 1 - _currentSoundStepIndex; // 0 or 1
			return _currentSoundStepIndex;
		}
	}
}
