/*
 * Builds the slot's symbol set at initialization and orders it for batched drawing. Descriptions
 * come from the machine data model, with child symbols attached to their parents. A merged symbols
 * scene wraps them when one can be created; otherwise each symbol gets its own scene in a new
 * container. The wrapped bundles are then ordered greedily by draw-call cost and split into batch
 * groups, which the symbols provider stores.
 */
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt;
using BB.Slots.Common.Data;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Utils;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Components.Framework {
    internal class SymbolWrapperComponent : FrameworkSlotComponentBase, ISymbolNameConventionProvider, ISymbolDescriptionsProvider {
        private readonly IThreadGuard _threadGuard;
        private readonly Game _game;
        private readonly IMachineSoundModel _soundModel;
        private readonly ISlotViewsFactory _sceneFactory;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly ISymbolsProvider _symbolsProvider;
        private readonly ISlotDataModelsHolder _dataModelProvider;


        public ISymbolNameConvention Convention { get; private set; }
        public IReadOnlyList<SymbolDescription> Descriptions { get; private set; }

        public SymbolWrapperComponent(IThreadGuard threadGuard, Game game, IMachineSoundModel soundModel, ISlotViewsFactory sceneFactory,
            ISlotScenesProvider slotScenesProvider, ISymbolsProvider symbolsProvider, ISlotDataModelsHolder dataModelProvider) {
            _threadGuard = threadGuard;
            _game = game;
            _soundModel = soundModel;
            _sceneFactory = sceneFactory;
            _slotScenesProvider = slotScenesProvider;
            _symbolsProvider = symbolsProvider;
            _dataModelProvider = dataModelProvider;
        }


        /// <summary>
        /// Order matters: Convention must exist before WrapSymbols uses it, and BatchGroups reads
        /// the Wrapper assigned on the line before.
        /// </summary>
        protected override void OnInitialize() {
            Convention = CreateConvention();
            Descriptions = GenerateDescriptions();
            _symbolsProvider.Wrapper = WrapSymbols(Descriptions);
            _symbolsProvider.BatchGroups = SortSymbols(_symbolsProvider.Wrapper.Symbols).Select(s => s.ToArray()).ToArray();
        }

        /// <summary>
        /// Prefers one symbols view that holds all symbol content and falls back to an empty view
        /// around a new container with a per-symbol wrapper. Either way the scene is published as
        /// SymbolsScene before ProcessSymbols runs on Descriptions.
        /// </summary>
        protected virtual ISymbolWrapper WrapSymbols(IReadOnlyList<SymbolDescription> descriptions) {
            ISymbolWrapper wrapper;

            if (_sceneFactory.TryCreateAndInitialize(out ISymbolsView view)) {
                _slotScenesProvider.SymbolsScene = view;
                wrapper = new MergedSymbolWrapper(view.Content, _soundModel, Convention);
            }
            else {
                ContainerNode container = new ContainerNode(_game);
                _slotScenesProvider.SymbolsScene = new EmptySymbolsView(container);
                wrapper = new SeparateSymbolWrapper(container, _sceneFactory, _soundModel, Convention);
            }

            wrapper.ProcessSymbols(Descriptions);
            return wrapper;
        }

        /// <summary>
        /// Symbols with ParentSymbolId 0 or below become descriptions in source order. Children are
        /// set aside and linked in a second pass, so a child listed before its parent still finds
        /// it.
        /// </summary>
        private IReadOnlyList<SymbolDescription> GenerateDescriptions() {
            SymbolAssetModel[] symbols = _dataModelProvider.MachineDataModel.Assets.Symbols.Data;
            List<SymbolDescription> descriptions = new List<SymbolDescription>();
            SymbolTypeModel[] symbolTypes = _dataModelProvider.MachineDataModel.SymbolTypes;
            List<SymbolAssetModel> childSymbols = new List<SymbolAssetModel>();

            foreach (SymbolAssetModel symbol in symbols) {
                if (symbol.ParentSymbolId > 0) {
                    childSymbols.Add(symbol);
                    continue;
                }

                // The label comes from the symbol type whose SymbolTypeId equals this SymbolId;
                // with no match the label is empty.
                SymbolTypeModel symbolType = System.Array.Find(symbolTypes, s => s.SymbolTypeId == symbol.SymbolId);
                SymbolAssetModel[] symbolChildren = symbols.Where(s => s.ParentSymbolId == symbol.SymbolId).ToArray();
                // Stacked only if at least one child exists and every child is stacked: children
                // flagged stacked, stacked, not stacked give false, and no children also give
                // false.
                bool isStacked = symbolChildren.Any() && symbolChildren.All(c => c.IsStacked);

                descriptions.Add(new SymbolDescription(symbol.SymbolId, symbol.GroupId, symbol.SoundId, symbol.ColumnSpan, symbol.RowSpan,
                    symbolType != null ? symbolType.Label : string.Empty, symbol.InstanceName,
                    symbol.AnticipationInstanceName, symbol.IsWild, symbol.IsRewardSymbol, isStacked));
            }

            SymbolDescription[] ds = descriptions.ToArray();

            foreach (SymbolAssetModel symbol in childSymbols) {
                // A parent must match on both SymbolId and GroupId; a child with no such parent is
                // not linked anywhere.
                SymbolDescription parent = System.Array.Find(ds, d => d.SymbolId == symbol.ParentSymbolId && d.GroupId == symbol.GroupId);

                if (parent != null) {
                    parent.ChildIds.Add(symbol.SymbolId);
                }
            }
            
            return ds;
        }

        /// <summary>
        /// Greedy ordering: each round appends the remaining bundle whose addition gives the fewest
        /// draw calls when drawn with everything already ordered, and ties go to the earliest
        /// bundle because OrderBy is stable. Every round does one test draw per remaining bundle.
        /// </summary>
        private List<List<SymbolBundle>> SortSymbols(IReadOnlyList<SymbolBundle> symbols) {
            List<SymbolBundle> ordered = new List<SymbolBundle>();
            List<SymbolBundle> working = symbols.ToList();

            while (working.Any()) {
                SymbolBundle minBundle = working.Select(s => new {Icon = s, Batches = DrawSymbols(_game, ordered.Union(Enumerable.Repeat(s, 1)))})
                                                .OrderBy(a => a.Batches).First().Icon;

                ordered.Add(minBundle);
                working.Remove(minBundle);
            }

            List<List<SymbolBundle>> groups = new List<List<SymbolBundle>> {
                new List<SymbolBundle>()
            };

            int index = 0;

            // Adjacent pairs are drawn together, and a pair needing more than one call starts a
            // new group after its first member. For order A, B, C where A+B take 1 call and B+C
            // take 2, the groups are [A, B] and [C].
            for (int i = 0; i < ordered.Count - 1; i++) {
                int draws = DrawSymbols(_game, new[] {ordered[i], ordered[i + 1]});

                if (index == groups.Count) {
                    groups.Add(new List<SymbolBundle>());
                }

                groups[index].Add(ordered[i]);

                if (draws > 1) {
                    index++;
                }
            }

            if (index == groups.Count) {
                groups.Add(new List<SymbolBundle>());
            }

            groups[index].Add(ordered.Last());
            return groups;
        }

        /// <summary>
        /// Counts the draw calls for the given bundles as the difference in the device's running
        /// draw-call counter around one batch begin/end; it is guarded to the main thread.
        /// </summary>
        private int DrawSymbols(Game game, IEnumerable<SymbolBundle> symbols) {
            _threadGuard.EnsureThread(ThreadGuard.ThreadType.Main, "");

            int draws = game.Platform.GraphicsDevice.ImmediateContext.FrameStatistic.DrawCallsCount;
            game.RenderContext.BatchStateManager.Begin();

            foreach (SymbolBundle s in symbols) {
                if (s.StaticNode != null) {
                    Vector2D scaleBefore = s.StaticNode.TransformModel.Scale;
                    // Each static node is updated and drawn with its scale set to zero, then its
                    // earlier scale is put back; bundles without a StaticNode add no draws.
                    s.StaticNode.TransformModel.Scale = Vector2D.Zero;
                    s.StaticNode.Update(GameTime.Zero);
                    s.StaticNode.Draw(game.RenderContext);
                    s.StaticNode.TransformModel.Scale = scaleBefore;
                }
            }

            game.RenderContext.BatchStateManager.End();
            return game.Platform.GraphicsDevice.ImmediateContext.FrameStatistic.DrawCallsCount - draws;
        }

        protected override void OnDispose() {
            // Disposes whichever symbols view WrapSymbols published, if there is one.
            _slotScenesProvider.SymbolsScene.DisposeIfNotNull();
        }

        protected virtual ISymbolNameConvention CreateConvention() {
            return new DefaultSymbolNameConvention();
        }
    }
}
