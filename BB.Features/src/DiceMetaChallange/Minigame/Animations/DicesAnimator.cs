/*
 * Builds the animations for throwing and removing dice. Each rolled value is written onto its own
 * dice view, which is attached to the throwable-dice root. The view then flies from a shared start
 * point to a final point chosen by its index, with a sound at launch and at landing. All throw
 * animations run in parallel, but each waits a delay based on its index, so the dice launch in a
 * staggered wave. Flight speed follows the game speed service, and removal plays each dice's
 * disappear action in turn before detaching it from the same root.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal class DicesAnimator : IDicesAnimator
    {
        private const string DiceThrowStartSoundId = "sound_mg_dice_normal_start";
        private const string DiceThrowLandSoundId = "sound_mg_dice_normal_land";

        private const int DelayBetweenDicesThrowingMs = 300;

        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;
        private readonly IDiceMetaGameSpeedService _gameSpeedService;

        public DicesAnimator(IDiceMetaSoundPlayer diceMetaMetaSoundPlayer,
                             IDiceMetaGameSpeedService gameSpeedService)
        {
            _diceMetaSoundPlayer = diceMetaMetaSoundPlayer;
            _gameSpeedService = gameSpeedService;
        }

        /// <summary>
        /// Values are matched to views by index, so thrownDiceViews must hold at least dices.Count
        /// entries. Views are attached and positioned while the action is being built, before it
        /// ever runs.
        /// </summary>
        public AbstractAction GetThrowDicesAction(IReadOnlyList<int> dices,
                                                  IDiceMetaMiniGameView miniGameView,
                                                  IReadOnlyList<IThrowingDiceView> thrownDiceViews)
        {
            miniGameView.ThrowableDicesRoot.DrawOrder = int.MaxValue; // bring to front, over other elements

            var animations = new List<AbstractAction>(dices.Count);
            for (var i = 0; i < dices.Count; i++)
            {
                var diceView = thrownDiceViews[i]; // one diceView - one dice
                diceView.SetDiceValue(dices[i]);

                // The last argument counts the dice after this one, so index plus that count plus
                // one equals the total. With 3 dice, index 1 passes 1, and the final point is
                // asked for slot 1 of 3.
                var currentDiceAnimation = CreateFlyDiceAnimations(diceView, miniGameView, i, dices.Count - 1 - i);
                animations.Add(currentDiceAnimation);
            }

            // The Parallel starts every dice chain at once; the per-dice delays inside them make
            // the launches staggered.
            return new Parallel(animations);
        }

        /// <summary>
        /// The returned action does nothing until it is run, so the views stay attached until their
        /// turn in the sequence comes.
        /// </summary>
        public AbstractAction RemoveThrownDicesAction(IDiceMetaMiniGameView miniGameView,
                                                      IReadOnlyList<IThrowingDiceView> thrownDiceViews)
        {
            var dicesDissappearUnits = new List<AbstractAction>( thrownDiceViews.Count );
            foreach ( var thrownDiceView in thrownDiceViews )
            {
                dicesDissappearUnits.Add( new Sequence( thrownDiceView.GetDissappearAction(),
                                                        new FuncAction( () =>
                                                                        {
                                                                            miniGameView.ThrowableDicesRoot.RemoveChild( thrownDiceView );
                                                                        }, true )
                ) );
            }

            // A Sequence rather than a Parallel makes the dice vanish one after another. Each view
            // is detached only after its own disappear action has finished.
            return new Sequence( dicesDissappearUnits );
        }

        private AbstractAction CreateFlyDiceAnimations(IThrowingDiceView diceView,
                                                       IDiceMetaMiniGameView metaMiniGameView,
                                                       int diceNumber,
                                                       int dicesLeft)
        {
            // The start point is a node; only its position is copied onto the dice content below,
            // so the node itself is never moved.
            var startPoint = metaMiniGameView.GetThrowStartPoint(); // Should be the same for all dices
            var targetPoint = metaMiniGameView.GetThrowFinalPoint(diceNumber, diceNumber + dicesLeft + 1);

            // Fast mode picks the view's fast moving action. Its duration then drives the position
            // tween below, so the flight and the view's own moving animation end together.
            var movingAnimation = _gameSpeedService.SpeedIncreased
                                      ? diceView.GetFastStartMovingAction()
                                      : diceView.GetStartMovingAction();

            var interpolateAction =
                new MoveFromToObjectAction(diceView.Content, startPoint, targetPoint)
                   .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                   .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                   .WithDuration(movingAnimation.DurationInMilliseconds);

            metaMiniGameView.ThrowableDicesRoot.AddChild(diceView);
            diceView.Content.TransformModel.Position = startPoint.TransformModel.Position;

            // Dice 0 waits 0 ms, dice 1 waits 300 ms and dice 2 waits 600 ms. The start sound and
            // appear action then run together, then the move, then the land action with the land
            // sound. The delay is fixed and is not scaled by game speed.
            return new Sequence(new EmptyIntervalAction(diceNumber * DelayBetweenDicesThrowingMs),
                                new Parallel(new FuncAction( () => { _diceMetaSoundPlayer.PlaySound(DiceThrowStartSoundId, false, false, true); }, true), // Start playing the 'sound_mg_dice_normal_start' sound @ when dices start to fly around
                                             diceView.GetAppearAction()),
                                new Parallel(movingAnimation, interpolateAction),
                                new Parallel(diceView.GetLandAction(),
                                             new FuncAction( () => { _diceMetaSoundPlayer.PlaySound(DiceThrowLandSoundId, false, false, true); }, true)));
        }
    }
}
