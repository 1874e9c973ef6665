/*
 * Builds and runs one set of slot reels from an apparatus model. The constructor only stores its
 * dependencies. Initialize turns per-reel symbol data into reel strips, creates two animation
 * render targets, builds one reel control per cell group, and registers the units that callers
 * fetch by interface type. Initialize must run before Activate, Deactivate, GetUnit, the strip
 * properties or Dispose, because those use Reels, _updateable, the strips and the render
 * aggregators that it creates. Activate and Deactivate switch the update node, the render nodes
 * and every reel on or off, then raise the matching event, while a touch on any reel is raised
 * again as Touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels.Anticipator;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
    internal class Apparatus : IApparatus, IDisposable
    {
        /// <inheritdoc />
        public event Action Touched = () => { }, 
                            Activated = () => { }, 
                            Deactivated = () => { };

        public IFramePulse Pulse { get; }

        public ApparatusModel Model { get; }
        protected ApparatusReel[] Reels;
        private readonly Game _game;
        private readonly SymbolModel[] _symbols;
        private readonly SwappingSymbolModel[] _swappingSymbols;
        private readonly IApparatusNodes _nodes;
        private readonly IMachineSoundModel _soundModel;

        private readonly IAnticipatorPresenter _anticipatorPresenter;
        private readonly IApparatusReelFactory _apparatusReelFactory;
        private readonly ISymbolsProvider _symbolsProvider;
        /// <summary>
        /// Units are keyed by the type argument passed to AddUnit, so GetUnit finds a unit only
        /// when asked for that same interface type.
        /// </summary>
        private readonly Dictionary<Type, IApparatusUnit> _apparatusUnits;


        private UpdateableNode _updateable;
        /// <summary>
        /// Holds the active strips first, then the inactive ones, each group in Model.ReelIds
        /// order.
        /// </summary>
        private ReelStrip[] _allReelStrips;
        private ReelStrip[] _activeReelStrips;

        public IBackgroundGroupView BackGroup { get; }
        public ContainerNode StaticRender { get; }
        public ISymbolNameConvention AnimationNaming { get; }

        ApparatusAnimationRenderAggregator _animRender, _croppedAnimRender;

        /// <summary>
        /// Projects each active strip to its list of symbol ids, sized to the number of active
        /// strips.
        /// </summary>
        public IReadOnlyList<IReadOnlyList<int>> ActiveReelStrips => _activeReelStrips.Select(s => s.SymbolIndexes).ToArray(_activeReelStrips.Length);
        /// <summary>
        /// Lists the strips that are not active, sized to the count of all strips minus active
        /// strips.
        /// </summary>
        public IReadOnlyList<IReadOnlyList<int>> AdditionalReelStrips => _allReelStrips.Except(_activeReelStrips).Select(s => s.SymbolIndexes).ToArray(_allReelStrips.Length - _activeReelStrips.Length);

        public IApparatusScheduler Scheduler { get; }

        public int Id => Model.Info.ApparatusId;

        public Apparatus(Game game,
                ApparatusModel model,
                SymbolModel[] symbols,
                SwappingSymbolModel[] swappingSymbols,
                IFramePulse pulse,
                IBackgroundGroupView backGroup,
                ISymbolsProvider symbolsProvider,
                IMachineSoundModel soundModel,
                IAnticipatorPresenter anticipatorPresenter,
                ISymbolNameConvention animationNaming,
                IApparatusReelFactory apparatusReelFactory)
        {
            _game = game;
            Model = model;
            _symbols = symbols;
            _swappingSymbols = swappingSymbols;
            Pulse = pulse;
            BackGroup = backGroup;
            _nodes = backGroup.ApparatusNodes;
            StaticRender = _nodes.StaticRender;
            _symbolsProvider = symbolsProvider;
            _soundModel = soundModel;
            _anticipatorPresenter = anticipatorPresenter;
            _apparatusReelFactory = apparatusReelFactory;
            AnimationNaming = animationNaming;

            // The scheduler gets this apparatus itself, not the model.
            Scheduler = new ApparatusScheduler(this);
            _apparatusUnits = new Dictionary<Type, IApparatusUnit>();
        }

        public void Initialize()
        {
            // The inactive ids are only used to size the inactive list.
            var inactiveIds = Model.ReelIds.Except(Model.ActiveReelIds).ToArray();

            var active = new List<ReelStrip>(Model.ActiveReelIds.Length);
            var inactive = new List<ReelStrip>(inactiveIds.Length);

            // 1. Prepare reels
            foreach (var reelId in Model.ReelIds)
            {
                // Keeps the model's order of this reel's symbols, which becomes the order of the
                // strip.
                var symbols = _symbols
                    .Where(s => s.ReelId == reelId)
                    .ToArray();

                var symbol = new List<ReelSymbol>();

                foreach (var desc in symbols)
                {
                    // First looks for a bundle whose own SymbolId matches the id from the model.
                    var bundle = _symbolsProvider.Wrapper.Symbols
                            .FirstOrDefault(s => s.Description.SymbolId == desc.SymbolId);

                    var descId = desc.SymbolId;
                    if (bundle != null)
                    {
                        // A matched bundle labelled BLANK, in any letter case, becomes -1; any
                        // other matched bundle keeps the id from the model.
                        symbol.Add(new ReelSymbol(!string.IsNullOrEmpty(bundle.Label) && bundle.Label.Equals("BLANK", StringComparison.OrdinalIgnoreCase) ? -1 : descId));
                    }
                    else
                    {
                        // With no direct match, the id may be a child of a bundle; for example id
                        // 12 listed in ChildIds of bundle 5 is stored as 5.
                        var symb = _symbolsProvider.Wrapper.Symbols.FirstOrDefault(s => s.Description.ChildIds.Contains(descId));
                        if (symb != null)
                        {
                            symbol.Add(new ReelSymbol(symb.Description.SymbolId));
                        }
                        else
                        {
                            // An id matching neither a bundle nor any child list is stored as -1,
                            // the same value used for blanks.
                            symbol.Add(new ReelSymbol(-1));
                        }
                    }
                }

                // Swaps run after the mapping above, so their FromSymbolId is compared with the
                // already mapped symbol.
                symbol = SwapSymbols(reelId, symbol);

                var strip = new ReelStrip(reelId, symbol);

                // A reel counts as active only when its id appears in Model.ActiveReelIds.
                if (Array.Exists(Model.ActiveReelIds, e => e == reelId))
                {
                    active.Add(strip);
                }
                else
                {
                    inactive.Add(strip);
                }
            }

            _activeReelStrips = active.ToArray();
            _allReelStrips = active.Concat(inactive).ToArray();

            var cellGroupsLength = Model.CellGroups.Length;

            // The bundles of this apparatus's symbol group are handed to every reel through
            // CreateReelParams.
            var symbolBundles = _symbolsProvider.Wrapper.SymbolsByGroup[Model.Info.SymbolGroupId];

            // The size of the static render's bounding rectangle supplies the height of the
            // cropped render area.
            var rightPosition = _nodes.StaticRender.BoundingRect.Size();
            var projectionRect = _game.GetCurrentProjection().ToRectangle();
            // Converts the current projection into AnimRender's local space, both as a rectangle
            // and as its top-left point.
            var rect = _nodes.AnimRender.CalculateWorldToLocal(projectionRect);
            var aap = _nodes.AnimRender.CalculateWorldToLocal(new Vector2D(projectionRect.X, projectionRect.Y));

            _animRender = CreateApparatusRenderModel(new Vector2D(aap.X, aap.Y), rect.Size());
            // The cropped target starts at the projection's x but at y 0, and is as wide as the
            // projection and as tall as the static render.
            _croppedAnimRender = CreateApparatusRenderModel(new Vector2D(aap.X, 0), new Size(rect.Width, rightPosition.Height));

            var groups = new List<SymbolBundle[]>();
            foreach (var symbsByGroup in _symbolsProvider.BatchGroups)
            {
                var gr = symbsByGroup
                        .Where(s => symbolBundles.Contains(s))
                        .ToArray();

                if (gr.Length > 0)
                {
                    groups.Add(gr);
                }
            }

            // One reel is made per cell group; CreateReelParams reads _activeReelStrips and both
            // aggregators, so these must be set before this loop.
            Reels = new ApparatusReel[cellGroupsLength];
            for (var i = 0; i < cellGroupsLength; i++)
            {
                var group = Model.CellGroups[i];
                var @params = CreateReelParams(group, symbolBundles);
                var control = _apparatusReelFactory.Create(@params);
                control.Initialize();
                control.Touched += ReelOnTouched;
                Reels[i] = control;
            }


            // The update node starts inactive, so reels are not updated until Activate.
            _updateable = new UpdateableNode(_game, Reels.Select(r => r.Updateable).ToArray())
            {
                Active = false
            };
            BackGroup.Container.AddChild(_updateable);

            // Units are created last because they take Reels and _allReelStrips.
            CreateUnits();
        }

        private ApparatusAnimationRenderAggregator CreateApparatusRenderModel(Vector2D origin, Size projectionSize)
        {
            var node = new ApparatusAnimationRenderAggregator(_game);
            node.Initialize(origin, projectionSize);
            return node;
        }

        /// <summary>
        /// Changes the given list in place and returns it; when several swap rules share one
        /// FromSymbolId, Array.Find applies only the first of them.
        /// </summary>
        private List<ReelSymbol> SwapSymbols(int reelId, List<ReelSymbol> symbols)
        {
            var swappingSymbols = Array.FindAll(_swappingSymbols, s => s.ReelId == reelId);

            if (swappingSymbols.Length == 0) return symbols;

            for (var index = 0; index < symbols.Count; index++)
            {
                var symbol = symbols[index];
                var swaping = Array.Find(swappingSymbols, s => s.FromSymbolId == symbol.ActiveId);
                if (swaping != null)
                {
                    // Push records the target id with the Swap modifier on the symbol.
                    symbols[index] = symbol.Push(swaping.ToSymbolId, SymbolModifier.Swap);
                }
            }

            return symbols;
        }


        /// <summary>
        /// The order matters: the animation unit takes the scene unit, and the symbols unit takes
        /// both the scene unit and the reels unit.
        /// </summary>
        protected virtual void CreateUnits()
        {
            var sceneUnit = new SceneUnit(Reels, Pulse, _nodes.AnimLayer, _nodes.ShadowLayer, _nodes.StaticRender, BackGroup);
            AddUnit<ISceneUnit>(sceneUnit);

            var animationUnit = new AnimationUnit(Reels, Pulse, AnimationNaming, _symbolsProvider, sceneUnit);
            AddUnit<IAnimationUnit>(animationUnit);

            var spinUnit = new SpinUnit(Reels, Pulse, _anticipatorPresenter, _soundModel, Model.Info.ClientBehavior);
            AddUnit<ISpinUnit>(spinUnit);

            var reelUnit = new ReelsUnit(Reels, Pulse, _allReelStrips);
            AddUnit<IReelsUnit>(reelUnit);
            
            var symbolUnit = new SymbolsUnit(Reels, Pulse, _allReelStrips, sceneUnit, reelUnit);
            AddUnit<ISymbolsUnit>(symbolUnit);
        }

        /// <summary>
        /// Waits for the model's autospin delay, counted on this apparatus's frame pulse and
        /// cancelled by the token.
        /// </summary>
        public Task DelayAsync(CancellationToken token)
        {
            return GameTimer.Wait(Model.Info.ClientBehavior.AutospinDelay, Pulse, token);
        }

        /// <summary>
        /// Turns on updating and both render targets before the reels, then shows the background
        /// and raises Activated last.
        /// </summary>
        public void Activate()
        {
            _updateable.Active = true;
            _animRender.Activate(_nodes);
            _croppedAnimRender.Activate(_nodes);

            foreach (var reel in Reels)
                reel.Activate();

            BackGroup.Show();
            Activated();
        }

        /// <summary>
        /// Hides the background first, then stops the reels, updating and both render targets, and
        /// raises Deactivated last.
        /// </summary>
        public void Deactivate()
        {
            BackGroup.Hide();

            foreach (var reel in Reels)
                reel.Deactivate();

            _updateable.Active = false;

            _animRender.Deactivate(_nodes);
            _croppedAnimRender.Deactivate(_nodes);
            Deactivated();
        }

        private void ReelOnTouched()
        {
            Touched();
        }

        /// <summary>
        /// Throws KeyNotFoundException when no unit was added under exactly TUnit.
        /// </summary>
        public TUnit GetUnit<TUnit>() where TUnit : IApparatusUnit
        {
            return (TUnit)_apparatusUnits[typeof(TUnit)];
        }

        protected void AddUnit<TUnit>(TUnit unit) where TUnit : IApparatusUnit
        {
            // Adding a second unit under the same type replaces the first one.
            _apparatusUnits[typeof(TUnit)] = unit;
        }

        /// <summary>
        /// Removes the update node with dispose mode, then disposes both aggregators and the
        /// scheduler, and finally detaches and disposes each reel.
        /// </summary>
        public void Dispose()
        {
            BackGroup.Container.RemoveChild(_updateable, ComponentRemoveMode.Dispose);

            _animRender.Dispose();
            _croppedAnimRender.Dispose();

            Scheduler.Dispose();

            if (!Reels.IsNullOrEmpty())
            {
                foreach (var reel in Reels)
                {
                    reel.Touched -= ReelOnTouched;
                    reel.DisposeIfNotNull();
                }
            }
        }

        // ReSharper disable once ParameterTypeCanBeEnumerable.Local
        protected virtual ApparatusReelParams CreateReelParams(CellGroupModel group, IList<SymbolBundle> symbolBundles)
        {
            // Picks the active strip whose Id equals the group's ReelId; Array.Find gives null
            // when the group points at an inactive reel.
            var source = Array.Find(_activeReelStrips, r => r.Id == group.Info.ReelId);
            return new ApparatusReelParams
            {
                AnimContainer = _animRender.AnimRt,
                CroppedAnimContainer = _croppedAnimRender.AnimRt,
                SymbolsSource = source,
                StaticContainer = _nodes.GetCellGroupContainer(group.Info.CellGroupId),
                CellGroup = group,
                SymbolBundles = symbolBundles,
                Behavior = Model.Info.ClientBehavior
            };
        }
    }
}
