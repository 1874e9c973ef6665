/*
 * Drives one reel column for a cell group by wrapping a single-column reels engine, its symbol
 * enumerator and the scene nodes that draw it. The constructor only stores dependencies, and
 * Initialize must run before any other member because it creates the enumerator, the render nodes,
 * the symbol model and the engine, in that order. During a spin, Start clears the stopped symbols
 * and either Stop overload rebuilds them, from a wrapped window of the current symbol source or
 * from an explicit tape. The engine's accelerate, stop and direction events are re-raised as this
 * class's events. Swap and RevertSwap replace the source strip, and the overlay-removal methods
 * animate stopped symbols into their next ids using temporary sticky entities.
 */
using BB.Features.Reels.Render;
using BB.Features.Reels.Systems;
using BB.Features.ReelsEngine;
using BB.MonosyneExt;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Entities;
using Monosyne.Entities.Systems;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Threading;
using XLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using BB.Features.Reels.Symbols;
using System.Numerics;
using BB.Slots.Common.Data;
using BB.Features.Reels;

namespace BB.Slots.Common.Reels
{
    /// <summary>
    /// Each engine call passes reel index 0, because the engine is configured with exactly one reel
    /// column whose row count equals the cell group's cell count.
    /// </summary>
    public class ApparatusReel : IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("ApparatusReel");

        public event Action Touched = () => { };
        public event Action Accelerated = () => { };
        public event Action Stopped = () => { };
        public event Action DirectionChanged = () => { };

        /// <summary>
        /// Scales the behavior spin speed into engine velocity; for example, a SpinSpeed of 5 on a
        /// downward group becomes a spin velocity of (0, 500).
        /// </summary>
        private const float SpeedMultiplier = 100;
        /// <summary>
        /// Applies the same scaling for nudges, so a SpinSpeed of 5 gives a nudge velocity of (0,
        /// 125).
        /// </summary>
        private const float NudgeSpeedMutiplier = 25;

        private readonly Game _game;
        private readonly CellGroupModel _model;
        private readonly ClientBehaviorModel _behavior;
        private readonly ContainerNode _staticContainer;
        private readonly ContainerNode _animContainer;
        private readonly ContainerNode _croppedAnimContainer;
        private readonly IReelSymbolsSource _originalSymbolsSource;
        private readonly IList<SymbolBundle> _symbolBundles;
        private readonly IReelEnumeratorFactory _enumeratorFactory;
        private readonly IReelsEngineFactory _reelsEngineFactory;
        private readonly EnumerationSymbol[] _allSymbols;
        /// <summary>
        /// A value of -1 means the SymbolsSource setter passes indexes through unrotated; only
        /// ConfigureEnumerator sets it to a real offset, and only for the duration of its own
        /// assignment.
        /// </summary>
        protected int SpinedReelOffset;
        protected List<ReelSymbol> StoppedSymbolsList;

        private IReelSymbolsSource _currentSymbolsSource;
        private ISymbolEnumerator _enumerator;
        private RasterizerNode _rasterizerNode;
        private AnimSymbolRenderNode _animRender;
        private AnimSymbolRenderNode _longAnimRender;
        private ButtonNode _fakeWidget;
        private ReelsEngine _engine;
        private DefaultSymbolModel _symbolModel;
        private Vector2D _velocity;
        private Vector2D _nudgeVelocity;
        private StaticSymbolRenderNode _staticRender;

        public int Id => SymbolsSource.Id;
        public int GroupId => _model.Info.CellGroupId;
        public int RowsCount { get; private set; }
        public bool IsSpinning { get; private set; }
        public bool IsStopped { get; private set; }
        public GameComponent Updateable { get; private set; }
        public IReadOnlyList<ReelSymbol> StoppedSymbols => StoppedSymbolsList;
        public IReelSymbolsSource SymbolsSource
        {
            get => _currentSymbolsSource;
            // The setter reaches _enumerator, so assigning before Initialize has created it fails.
            // Because the comparison is by reference on an interface, assigning the source that is
            // already current leaves the enumerator's spin strip untouched.
            protected set
            {
                if (_currentSymbolsSource != value)
                {
                    _currentSymbolsSource = value;
                    List<int> symbolIndexes = _currentSymbolsSource.SymbolIndexes.ToList();

                    // spine should be between first and last rows
                    // so indexes should start with index at SpineOffset
                    // and end with indexes before that index
                    if (SpinedReelOffset >= 0)
                    {
                        // Rotates the list so that it starts at SpinedReelOffset; with 10 indexes
                        // and an offset of 3, the result is 3..9 followed by 0..2. GetRange
                        // requires the offset to be no greater than the count, which
                        // ConfigureEnumerator guarantees by taking the offset modulo the strip
                        // length.
                        var part1 = symbolIndexes.GetRange(SpinedReelOffset, symbolIndexes.Count - SpinedReelOffset);
                        var part2 = symbolIndexes.GetRange(0, SpinedReelOffset);
                        symbolIndexes = new List<int>(part1);
                        symbolIndexes.AddRange(part2);
                    }

                    // The enumerator is given a single-element list, one strip for the single
                    // reel.
                    _enumerator.SetSpinedReels(new List<List<int>>{ symbolIndexes });
                }
            }
        }
        protected DefaultSymbolModel SymbolModel => _symbolModel;
        protected AnimatedReelsEngine<AnimationParams> Engine => _engine;

        public ApparatusReel(Game game, CellGroupModel model, ClientBehaviorModel behavior, ContainerNode staticContainer,
                             ContainerNode animContainer, ContainerNode croppedAnimContainer, IReelSymbolsSource originalSymbolsSource,
                             IList<SymbolBundle> symbolBundles, IReelEnumeratorFactory enumeratorFactory, IReelsEngineFactory reelsEngineFactory)
        {
            _game = game;
            _model = model;
            _behavior = behavior;
            _staticContainer = staticContainer;
            _animContainer = animContainer;
            _croppedAnimContainer = croppedAnimContainer;
            _originalSymbolsSource = originalSymbolsSource;
            _symbolBundles = symbolBundles;
            _enumeratorFactory = enumeratorFactory;
            _reelsEngineFactory = reelsEngineFactory;
            _allSymbols = _symbolBundles.Select(b => b.EnumerationInfo).ToArray();

            SpinedReelOffset = -1;
        }

        public void Initialize()
        {
            // RowsCount is fixed here, so GetStoppedStrip and StoppedSymbolsList sizes depend on
            // Initialize having run.
            RowsCount = _model.Cells.Length;
            StoppedSymbolsList = new List<ReelSymbol>(RowsCount);

            // Max throws on an empty bundle list. The value feeds the engine Offset below: with
            // maxRowSpan 2 and a cell height of 100, Offset is (0, -300), which starts the strip
            // one cell above the tallest symbol span.
            var maxRowSpan = _symbolBundles.Max(s => s.Description.RowSpan);
            // Each row gets an equal share of the container height; a 300-high container with 3
            // rows gives 100 per cell.
            float spinedSymbolMargin = _staticContainer.BoundingRect.Height / (float)RowsCount;

            Vector2D cellSize = new Vector2D(_staticContainer.BoundingRect.Width, spinedSymbolMargin);
            var reelsConfig = new DefaultReelsConfig(new Vector2D(_staticContainer.BoundingRect.Size().Width, _staticContainer.BoundingRect.Size().Height), cellSize, 1, RowsCount)
            {
                Offset = new Vector2D(0, -(maxRowSpan + 1) * cellSize.Y),
            };

            var parameters = new EnumeratorParams
            {
                Symbols = _allSymbols,
                RowsCount = RowsCount,
                ReelsCount = 1,
                Bundles = _symbolBundles
            };
            // The enumerator must exist before ConfigureEnumerator runs, because that method
            // assigns SymbolsSource, whose setter calls into _enumerator.
            _enumerator = _enumeratorFactory.Create(parameters);
            ConfigureEnumerator(_enumerator);

            // An invisible button covering the whole container; once Activate hooks its Clicked
            // event, it raises Touched.
            _fakeWidget = new ButtonNode(_game, 0) { TouchableArea = new Rectangle(Vector2D.Zero, _staticContainer.BoundingRect.Size()), TransformModel = { Position = Vector2D.Zero } };
            _staticContainer.AddChild(_fakeWidget);
            DeactivateNode(_fakeWidget);

            // Scissoring clips the static symbols to the container rectangle, so the extra rows
            // above the visible area stay hidden.
            _rasterizerNode = new RasterizerNode(_game, 1)
            {
                RenderStates = { BlendState = _game.RenderSupport.BlendStatesManager.AlphaBlend },
                TransformModel = { Position = Vector2D.Zero },
                RasterizerModel = { ScissorEnable = true, Scissor = new Rectangle(Vector2D.Zero, _staticContainer.BoundingRect.Size()) }
            };
            _staticContainer.AddChild(_rasterizerNode);
            DeactivateNode(_rasterizerNode);

            // The render nodes and _symbolModel must be set before CreateEngine, because
            // CreateReelsEngineParams reads those fields.
            InitializeRenderNodes(_game, cellSize, _rasterizerNode);

            _symbolModel = new DefaultSymbolModel(_symbolBundles);

            _engine = CreateEngine(reelsConfig);
            _engine.Initialize();
            _engine.Configure();

            _engine.SlotsAccelerated += OnReelAccelerated;
            _engine.SlotsStoped += OnReelStopped;
            _engine.ReelDirectionChange += OnReedDirectionChanged;

            float x = 0, y = 0;
            // HasReverseSpin negates the speed. A Down spin direction puts the speed on the Y
            // axis, and any other value puts it on the X axis.
            float velocity = _model.Info.HasReverseSpin ? -_behavior.SpinSpeed : _behavior.SpinSpeed;
            if (_model.Info.SpinDirection == (int)CellGroupSpinDirection.Down)
            {
                y = velocity;
            }
            else
            {
                x = velocity;
            }
            _velocity = new Vector2D(x, y) * SpeedMultiplier;
            _nudgeVelocity = new Vector2D(x, y) * NudgeSpeedMutiplier;
            // Exposes the engine itself as the component the owner updates.
            Updateable = _engine;
        }

        /// <summary>
        /// Static and animated renderers sort with the same draw-order-then-Y-position rule. The
        /// long-animation renderer goes into the cropped container, while the other goes into the
        /// plain animation container. Both animation renderers are placed at the static container's
        /// position so that animations line up over the static symbols, and they start deactivated
        /// until Activate.
        /// </summary>
        protected virtual void InitializeRenderNodes(Game game, Vector2D symbolSize, RasterizerNode staticRenderNodeHolder)
        {
            var comparer1 = new DrawOrderComparer(_symbolBundles);
            var comparer2 = new YPositionComparer();

            var staticComparer = new CompositeComparer<StaticSymbolInfo>(comparer1, comparer2);
            _staticRender = new StaticSymbolRenderNode(_game, symbolSize, staticComparer);
            staticRenderNodeHolder.AddChild(_staticRender);

            var animComparer = new CompositeComparer<AnimSymbolInfo>(comparer1, comparer2);
            _animRender = new AnimSymbolRenderNode(_game, symbolSize, animComparer) { TransformModel = { Position = _staticContainer.TransformModel.Position } };
            _animContainer.AddChild(_animRender);
            DeactivateNode(_animRender);

            _longAnimRender = new AnimSymbolRenderNode(_game, symbolSize, animComparer) { TransformModel = { Position = _staticContainer.TransformModel.Position } };
            _croppedAnimContainer.AddChild(_longAnimRender);
            DeactivateNode(_longAnimRender);
        }

        protected virtual ReelsEngine CreateEngine(IReelsConfig config)
        {
            var parameters = CreateReelsEngineParams(config);
            return _reelsEngineFactory.Create(parameters);
        }

        /// <summary>
        /// Picks a random start position on the original strip. The spin strip is rotated to begin
        /// just after the visible window; with 20 symbols, 3 rows and offset 18, the visible strip
        /// is 18, 19, 0 and the spin strip begins at 1. SpinedReelOffset is reset to -1 right away
        /// so that later Swap calls do not rotate, and an empty strip makes the modulo throw.
        /// </summary>
        protected virtual void ConfigureEnumerator(ISymbolEnumerator enumerator)
        {
            int offset = _game.Random.Next(0, _originalSymbolsSource.ReelSymbols.Count);
            SpinedReelOffset = (offset + RowsCount) % _originalSymbolsSource.ReelSymbols.Count;
            SymbolsSource = _originalSymbolsSource;
            SpinedReelOffset = -1;

            // Seeds StoppedSymbols and the enumerator's initial reel, so the reel shows symbols
            // and answers queries before its first spin.
            StoppedSymbolsList = GetStoppedStrip(offset);
            _enumerator.SetInitialReels(new List<List<int>> { StoppedSymbolsList.Select(s => s.ActiveId).ToList() });
        }

        private void RaiseTouched()
        {
            Touched();
        }

        private void OnReelAccelerated()
        {
            Accelerated();
        }

        /// <summary>
        /// IsStopped becomes true only through this engine event, not when Stop is called.
        /// </summary>
        private void OnReelStopped()
        {
            IsStopped = true;
            Stopped();
        }

        private void OnReedDirectionChanged(int reel)
        {
            DirectionChanged();
        }

        /// <summary>
        /// Returns true only when both rows resolve to non-null stopped entities that compare
        /// equal.
        /// </summary>
        public bool IsSameSymbol(int row1, int row2)
        {
            var symbol1 = _engine.GetStopedEntity(0, row1);
            var symbol2 = _engine.GetStopedEntity(0, row2);

            return symbol1 != null && symbol2 != null &&
                symbol1 == symbol2;
        }

        /// <summary>
        /// Returns the centre of a row's cell, scaled by the container's world scale but without
        /// its translation. With ignoreLongSymbols, the position is derived from row 0 in fixed
        /// symbol-height steps: with row 0 at (0,0), a size of (100,100) and row 2, the result is
        /// (50, 250), or (25, 125) at a scale of 0.5.
        /// </summary>
        public Vector2D GetSymbolPosition(int row, bool ignoreLongSymbols = false)
        {
            Vector2D position;
            if (!ignoreLongSymbols)
            {
                position = _engine.GetStoppedEntityPosition(0, row, true) + _engine.ReelConfig.SymbolSize * 0.5f;
            }
            else
            {
                position = _engine.GetStoppedEntityPosition(0, 0, false) + _engine.ReelConfig.SymbolSize * 0.5f +
                    new Vector2D(0, _engine.ReelConfig.SymbolSize.Y) * row;
            }
            var worldTransform = _staticContainer.TransformModel.WorldTransform;
            Vector2D scale = new Vector2D();
            Matrix2D.ExtractScale(ref worldTransform.Transform, out scale);

            return new Vector2D(position.X * scale.X, position.Y * scale.Y);
        }

        public void ChangeSymbolSize(int row, Size size, bool needsCorrection)
        {
            _engine.ChangeSymbolSize(0, row, size, needsCorrection);
        }

        public void ChangeSymbolId(int row, int id)
        {
            _engine.SymbolLateUpdate(0, row, new SymbolUpdateInfo { DrawId = id });
        }

        /// <summary>
        /// A sticky copy of the active symbol plays the disappear animation while the real entity
        /// switches to the symbol's next id and plays the appear animation. The id swap waits for
        /// the next frame pass after the sticky copy starts, and the wait is the longer of the two
        /// animation durations, truncated to int; for example, 1200.7 and 900 give 1200. On
        /// cancellation, the sticky copy, a hidden entity and the appear animation are all left in
        /// place.
        /// </summary>
        public async Task RemoveSymbolOverlayAsync(int row, OverlaySymbolTransformData transformData, IFramePulse pulse, CancellationToken token)
        {
            float greatestDuration = 0;
            var symbol = StoppedSymbolsList[row];
            var entity = _engine.GetStopedEntity(0, row);
            var enumerationSymbol = this._symbolModel.GetSymbolEnumerationInfo(new SymbolLookupInfo(row, symbol.NextId, -1, false));
            var activeSymbol = this._symbolModel.GetSymbolEnumerationInfo(new SymbolLookupInfo(row, symbol.ActiveId, -1, false));

            var stickyEntity = _engine.PlaceStickyEntity(0, row, activeSymbol.ComplexIndex);
            _engine.StartAnimation(stickyEntity, new AnimationParams(transformData.DisappearAnimName, false, 1));
            await _staticContainer.Game.NextFrameActionPass;

            // Replaces the stored row symbol with its popped form, so StoppedSymbols reflects the
            // new id before the animation finishes.
            StoppedSymbolsList[row] = symbol.Pop();
            _engine.ChangeSymbolId(0, row, enumerationSymbol.ComplexIndex);
            if (!transformData.ShowOrigin)
            {
                _engine.SetVisible(entity, false);
            }

            var duration = GetAnimationDuration(row, transformData.DisappearAnimName, true);
            if (greatestDuration < duration)
            {
                greatestDuration = duration;
            }
            duration = GetAnimationDuration(row, transformData.AppearAnimName);
            if (greatestDuration < duration)
            {
                greatestDuration = duration;
            }
            _engine.StartAnimation(entity, new AnimationParams(transformData.AppearAnimName, false, 1));
            await GameTimer.Wait((int)greatestDuration, pulse, token);

            if (!token.IsCancellationRequested)
            {
                _engine.RemoveStickyEntity(0, row);
                if (!transformData.ShowOrigin)
                {
                    _engine.SetVisible(entity, true);
                }
                StopAnimation(row, false, transformData.AppearAnimName);
            }
        }

        /// <summary>
        /// Starts one overlay removal per row whose modifier matches and runs them concurrently.
        /// After all have finished, it clears every sticky entity and stops all animations, unless
        /// cancellation was requested.
        /// </summary>
        public async Task RemoveOverlaySymbolsByModifierAsync(SymbolModifier modifier, OverlaySymbolTransformData transformData, IFramePulse pulse, CancellationToken token)
        {
            var tasks = new List<Task>();
            for (int row = 0; row < StoppedSymbolsList.Count; ++row)
            {
                if (StoppedSymbolsList[row].Modifier == modifier)
                {
                    tasks.Add(RemoveSymbolOverlayAsync(row, transformData, pulse, token));
                }
            }
            await Task.WhenAll(tasks);

            if (!token.IsCancellationRequested)
            {
                _engine.RemoveAllStickyEntities();
                StopAllAnimations(false);
            }
        }

        /// <summary>
        /// Waits the behavior's ReelDelay first, which staggers reel starts. If the token is
        /// cancelled during the wait, the reel does not start.
        /// </summary>
        public async Task StartAsync(IFramePulse pulse, CancellationToken token, SpinStartParams parameters = null)
        {
            await GameTimer.Wait(_behavior.ReelDelay, pulse, token);
            if (!token.IsCancellationRequested)
            {
                Start(parameters);
            }
        }

        public bool HasSymbolsWithModifier(SymbolModifier modifier)
        {
            return StoppedSymbolsList.Any(s => s.Modifier == modifier);
        }

        /// <summary>
        /// Has no effect when the source is already current. Since SpinedReelOffset is -1 by now,
        /// the new strip is passed to the enumerator unrotated.
        /// </summary>
        public void Swap(IReelSymbolsSource source)
        {
            SymbolsSource = source;
        }

        public void RevertSwap()
        {
            SymbolsSource = _originalSymbolsSource;
        }

        /// <summary>
        /// Empties StoppedSymbols until a Stop call refills it, so HasSymbolsWithModifier returns
        /// false while spinning. Non-null parameters replace both the velocity and the duration.
        /// </summary>
        public void Start(SpinStartParams parameters = null)
        {
            IsStopped = false;
            IsSpinning = true;
            StoppedSymbolsList.Clear();
            var velocity = parameters != null ? parameters.Velocity : _velocity;
            var duration = parameters != null ? parameters.Duration : _behavior.SpinDuration;
            _engine.Start(0, velocity, duration);
        }

        /// <summary>
        /// Subscribes to ReelStoped before issuing the nudge so that the stop cannot be missed, and
        /// the returned task completes on that event. The offset's magnitude is the step count and
        /// its sign sets the direction. IsSpinning and IsStopped are not changed here.
        /// </summary>
        public Task NudgeReelAsync(int offset, int stopIndex, CancellationToken token)
        {
            var nudgeTask = TaskUtils.FromEvent<int>(e => _engine.ReelStoped += e, e => _engine.ReelStoped -= e, token);

            StoppedSymbolsList = GetStoppedStrip(stopIndex);
            var spinTape = StoppedSymbolsList.Select(s => s.ActiveId).ToArray();
            _engine.NudgeReel(0, (uint)Math.Abs(offset), spinTape, _nudgeVelocity * Math.Sign(offset));
            return nudgeTask;
        }

        /// <summary>
        /// Marks the reel as not spinning immediately, while IsStopped waits for the engine's stop
        /// event. The target window comes from GetStoppedStrip, so it uses whichever source is
        /// currently swapped in.
        /// </summary>
        public void Stop(int stopIndex)
        {
            IsSpinning = false;
            StoppedSymbolsList = GetStoppedStrip(stopIndex);
            var spinningTape = StoppedSymbolsList.Select(s => s.ActiveId).ToArray(StoppedSymbolsList.Count);
            Log.Info($"Stopping reel {GroupId} with offset {stopIndex}, symbols: [{string.Join(", ", StoppedSymbolsList.Select(s => s.ToString()))}]");
            _engine.Stop(0, spinningTape);
        }

        /// <summary>
        /// Builds one ReelSymbol per tape id, and the tape length is not checked against RowsCount.
        /// </summary>
        public void Stop(IEnumerable<int> winTape)
        {
            IsSpinning = false;
            StoppedSymbolsList = winTape.Select(t => new ReelSymbol(t)).ToList();

            var spinningTape = StoppedSymbolsList.Select(s => s.ActiveId).ToArray(StoppedSymbolsList.Count);
            Log.Info($"Stopping reel {GroupId} with custom strip, symbols: [{string.Join(", ", StoppedSymbolsList.Select(s => s.ToString()))}]");
            _engine.Stop(0, spinningTape);
        }

        public int GetStoppedSymbolId(int row)
        {
            return _engine.GetStoppedEntityId(0, row);
        }

        /// <summary>
        /// Reads the duration from the sticky copy when isSticky is set, and otherwise from the
        /// stopped entity, after passing the name through GetAnimationName.
        /// </summary>
        public virtual float GetAnimationDuration(int row, string name, bool isSticky = false)
        {
            return _engine.GetAnimationDuration(
                isSticky 
                    ? _engine.GetStickyEntity(0, row) 
                    : _engine.GetStopedEntity(0, row), 
                new AnimationParams(GetAnimationName(row, name), false, 1));
        }

        public virtual void StartAnimation(int row, string name, bool keep, float timeScale)
        {
            _engine.StartAnimation(_engine.GetStopedEntity(0, row), new AnimationParams(GetAnimationName(row, name), keep, timeScale));
        }

        public virtual void StopAnimation(int row, bool keep, string name)
        {
            _engine.StopAnimation(_engine.GetStopedEntity(0, row), new AnimationParams(GetAnimationName(row, name), keep, 1));
        }

        /// <summary>
        /// This is an override point for per-row animation names; the base class returns the name
        /// unchanged.
        /// </summary>
        protected virtual string GetAnimationName(int row, string name)
        {
            return name;
        }

        public virtual void StopAllAnimations(bool keep)
        {
            // Passes an empty animation name and applies the call to every entity the engine
            // stops.
            _engine.StopAllAnimations(new AnimationParams(string.Empty, keep, 1));
        }

        /// <summary>
        /// Reads a window of cell-count symbols starting at stopIndex and wraps around the current
        /// source; with 20 symbols, 3 rows and stopIndex 19, the result is symbols 19, 0, 1.
        /// </summary>
        protected virtual List<ReelSymbol> GetStoppedStrip(int stopIndex)
        {
            var stoppedSymbols = new List<ReelSymbol>(RowsCount);
            for (int i = stopIndex; i < stopIndex + _model.Cells.Length; ++i)
            {
                stoppedSymbols.Add(SymbolsSource.ReelSymbols[i % SymbolsSource.ReelSymbols.Count]);
            }
            return stoppedSymbols;
        }

        /// <summary>
        /// Fills the parameters from fields that Initialize sets before it calls CreateEngine.
        /// </summary>
        protected virtual ReelsEngineParams CreateReelsEngineParams(IReelsConfig config)
        {
            return new ReelsEngineParams
            {
                Enumerator = _enumerator,
                AnimRender = _animRender,
                LongAnimRender = _longAnimRender,
                StaticRender = _staticRender,
                Config = config,
                SymbolModel = _symbolModel
            };
        }

        /// <summary>
        /// Each call adds one Clicked handler, so it should be paired with Deactivate to avoid
        /// raising Touched twice per click.
        /// </summary>
        public virtual void Activate()
        {
            _fakeWidget.Clicked += RaiseTouched;
            ActivateNode(_fakeWidget);
            ActivateNode(_rasterizerNode);
            ActivateNode(_animRender);
            ActivateNode(_longAnimRender);
        }

        public virtual void Deactivate()
        {
            _fakeWidget.Clicked -= RaiseTouched;
            DeactivateNode(_fakeWidget);
            DeactivateNode(_rasterizerNode);
            DeactivateNode(_animRender);
            DeactivateNode(_longAnimRender);
        }

        /// <summary>
        /// Disposes the engine, detaches this reel's handlers from it, and removes and disposes the
        /// four nodes created in Initialize.
        /// </summary>
        public virtual void Dispose()
        {
            _engine.DisposeIfNotNull();
            _engine.SlotsAccelerated -= OnReelAccelerated;
            _engine.SlotsStoped -= OnReelStopped;
            _engine.ReelDirectionChange -= OnReedDirectionChanged;
            _staticContainer.RemoveChild(_fakeWidget, ComponentRemoveMode.Dispose);
            _staticContainer.RemoveChild(_rasterizerNode, ComponentRemoveMode.Dispose);
            _animContainer.RemoveChild(_animRender, ComponentRemoveMode.Dispose);
            _croppedAnimContainer.RemoveChild(_longAnimRender, ComponentRemoveMode.Dispose);
        }

        /// <summary>
        /// Active and Visible are always switched together, so a node is never shown without being
        /// updated, and never updated without being shown.
        /// </summary>
        private void ActivateNode(AbstractNode node)
        {
            node.Active = true;
            node.Visible = true;
        }

        private void DeactivateNode(AbstractNode node)
        {
            node.Active = false;
            node.Visible = false;
        }
    }
}
