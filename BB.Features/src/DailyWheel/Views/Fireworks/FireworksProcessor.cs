/*
 * Runs a looping fireworks animation inside a placeholder node. The constructor reads two start
 * areas and an explosion area from the placeholder's layout. Each round creates six petard views
 * through the UI factory and gives each a random start point, finish point, flight time and launch
 * delay. It plays all their sequences in parallel on the placeholder's frame pulse, then removes
 * and disposes the views. Dispose stops only a loop that Start has already begun, by cancelling
 * the token source the loop checks between rounds.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BB.Assets;
using BB.Features.DailyBonus;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.DailyWheel.Views.Fireworks
{
    internal class FireworksProcessor: IFireworksProcessor
    {
        /// <summary>
        /// Total sideways spread of the finish point: the shift is drawn from -150 up to, but not
        /// including, 150.
        /// </summary>
        private const int FinishPositionHorizontalDispersion = 300;
        
        private readonly ContainerNode _placeholder;
        private readonly List<Rectangle> _startPositionsRectangles;
        private readonly IntRange _petardFlyHeightRange;
        /// <summary>
        /// Flight time range in milliseconds; its upper bound also offsets the last two launches to
        /// form a second wave.
        /// </summary>
        private readonly IntRange _petardDurationRangeMs = new IntRange(700, 1100);
        /// <summary>
        /// Launch stagger range; Random.Next excludes the upper bound, so each stagger falls in
        /// 200–399 ms.
        /// </summary>
        private readonly IntRange _startDelayRangeMs = new IntRange(200, 400);
        private readonly IDailyBonusPathProvider _dailyBonusPathProvider;
        private readonly IUiFactory _uiFactory;
        private readonly Random _random;
        private CancellationTokenSource _stopAnimationCancellationTokenSource;
        
        public FireworksProcessor(ContainerNode placeholder, IDailyBonusPathProvider dailyBonusPathProvider,
            IUiFactory uiFactory, Random random)
        {
            _placeholder = placeholder;
            _dailyBonusPathProvider = dailyBonusPathProvider;
            _uiFactory = uiFactory;
            _random = random;

            // Left area first, then right, each built from the node's position and bounding size;
            // GetStartPosition alternates between them by index.
            _startPositionsRectangles = new List<Rectangle>();
            var startNodeLeft = _placeholder.FindByIdAndVerify<AbstractNode>("fireworks_left_start_area");
            _startPositionsRectangles.Add(new Rectangle(startNodeLeft.TransformModel.Position, startNodeLeft.BoundingRect.Size()));
            var startNodeRight = _placeholder.FindByIdAndVerify<AbstractNode>("fireworks_right_start_area");
            _startPositionsRectangles.Add(new Rectangle(startNodeRight.TransformModel.Position, startNodeRight.BoundingRect.Size()));

            var finishNodeLineTop = _placeholder.FindByIdAndVerify<AbstractNode>("fireworks_explosion_area");
            // Petards climb between 70% and 100% of the explosion area's height, e.g. a height of
            // 500 gives a climb of 350 up to 499.
            _petardFlyHeightRange = new IntRange((int)(finishNodeLineTop.BoundingRect.Height * 0.7), finishNodeLineTop.BoundingRect.Height);
        }
        
        /// <summary>
        /// Each round waits for all its petards and disposes them before the cancellation check
        /// runs again. A round in progress is never interrupted, because the parallel action runs
        /// with CancellationToken.None.
        /// </summary>
        public async void Start()
        {
            _stopAnimationCancellationTokenSource = new CancellationTokenSource();
            while (!_stopAnimationCancellationTokenSource.IsCancellationRequested)
            {
                var petardViews = new List<IPetardView>();
                var sequences = new List<Sequence>();
                var firstDelay = 0;
                // Serves as the lower bound of every random stagger.
                var randomUpperBound = _startDelayRangeMs.From;
                // The first petard launches at once and the next three within 200–399 ms. The last
                // two launch after 1100 ms plus a stagger, e.g. 1100 + 250 = 1350 ms.
                var delayMs = new[]
                {
                    firstDelay, 
                    _random.Next(randomUpperBound, _startDelayRangeMs.To), 
                    _random.Next(randomUpperBound, _startDelayRangeMs.To),
                    _random.Next(randomUpperBound, _startDelayRangeMs.To),
                    _petardDurationRangeMs.To + _random.Next(randomUpperBound, _startDelayRangeMs.To),
                    _petardDurationRangeMs.To + _random.Next(randomUpperBound, _startDelayRangeMs.To)
                };
                
                // One view per delay entry, so the array length sets the petard count; each view
                // is added to the placeholder before its sequence starts.
                for (var i = 0; i < delayMs.Length; i++)
                {
                    var view = _uiFactory.Create<IPetardView>(_dailyBonusPathProvider.WheelFireworksPath, true);
                    petardViews.Add(view);

                    _placeholder.AddChild((IContentView)view);
                    var sequence = GetPetardSequence(view, i, delayMs[i]);
                    sequences.Add(sequence);
                }

                // Completes only when every petard sequence, including its explosion, has
                // finished.
                await new Parallel(sequences).StartActionAsync(_placeholder.GetFramePulse(), CancellationToken.None);

                // Dispose mode keeps each round's nodes from piling up under the placeholder.
                petardViews.ForEach(v => _placeholder.RemoveChild((IContentView)v, ComponentRemoveMode.Dispose));
            }
        }

        /// <summary>
        /// Draws a flight time from 700 to 1099 ms, picks the start and finish points, and lets the
        /// view build the sequence.
        /// </summary>
        private Sequence GetPetardSequence(IPetardView petardView, int index, int stepDelay)
        {
            var petardExplosionTime = _random.Next(_petardDurationRangeMs.From, _petardDurationRangeMs.To);
            var startPosition = GetStartPosition(index);
            var finishPosition = GetFinishPosition(startPosition);

            return petardView.GetPetardSequence(startPosition, finishPosition, petardExplosionTime, stepDelay);
        }

        private Vector2D GetStartPosition(int index)
        {
            // Even indices use the left area and odd ones the right, so six petards split three
            // per side.
            var rectangle = _startPositionsRectangles[index % 2];
            // The width and height are truncated to int, and the offset falls in [0, size).
            var randomX = rectangle.X + _random.Next((int)rectangle.Width);
            var randomY = rectangle.Y + _random.Next((int)rectangle.Height);
            return new Vector2D(randomX, randomY);
        }

        private Vector2D GetFinishPosition(Vector2D from)
        {
            int randomShiftX = _random.Next(-FinishPositionHorizontalDispersion / 2, FinishPositionHorizontalDispersion / 2);
            int randomShiftY = _random.Next(_petardFlyHeightRange.From, _petardFlyHeightRange.To);

            // The finish X is shifted sideways and Y is reduced by the climb, e.g. start (100,
            // 800), shift 40 and climb 400 give (140, 400).
            return new Vector2D(from.X + randomShiftX, from.Y - randomShiftY);
        }

        /// <summary>
        /// Does nothing if Start was never called; otherwise the current round still runs to the
        /// end, since only the loop condition reads the token.
        /// </summary>
        public void Dispose()
        {
            if (_stopAnimationCancellationTokenSource != null)
            {
                _stopAnimationCancellationTokenSource.Cancel();
                _stopAnimationCancellationTokenSource.Dispose();
            }
        }
    }
}
