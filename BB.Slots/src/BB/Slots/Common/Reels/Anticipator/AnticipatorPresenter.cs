/*
 * Builds and drives the anticipation views for each cell group of a machine. For each cell group
 * id, the factory creates a background view and an overlay view when the apparatus nodes offer the
 * matching render layer. It adds each view to that group's container and hands both maps to the
 * presenter. The presenter then shows or hides one cell group's views in whichever map holds them.
 * ReelAnticipationInfo wraps per-reel anticipation data with an anticipation row count and a
 * hit-sound flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Data;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Views;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels.Anticipator
{
    public class AnticipatorPresenter : IAnticipatorPresenter
    {
        private readonly Dictionary<int, IAnticipatorView> _overlay;
        private readonly Dictionary<int, IAnticipatorView> _background;

        public AnticipatorPresenter(Dictionary<int, IAnticipatorView> overlay, Dictionary<int, IAnticipatorView> background)
        {
            _overlay = overlay;
            _background = background;
        }

        /// <summary>
        /// True when both maps are null or empty, as with the presenter from CreateEmpty or when
        /// neither render layer exists.
        /// </summary>
        public bool IsEmpty => _overlay.IsNullOrEmpty() && _background.IsNullOrEmpty();

        public void Show(int cellGroupId) => InvokeState(cellGroupId, a => a.Show());

        public void Hide(int cellGroupId) => InvokeState(cellGroupId, a => a.Hide());

        private void InvokeState(int cellGroupId, Action<IAnticipatorView> action)
        {
            // A cell group with no view in a map is skipped, so Show and Hide on an unknown id do
            // nothing.
            if (_overlay.TryGetValue(cellGroupId, out var anticipatorView)) action(anticipatorView);
            if (_background.TryGetValue(cellGroupId, out anticipatorView)) action(anticipatorView);
        }
    }

    internal class AnticipatorPresenterFactory : IAnticipatorPresenterFactory
    {
        private readonly Func<IAnticipatorViewFactory> _viewFactoryFunc;

        public AnticipatorPresenterFactory(Func<IAnticipatorViewFactory> viewFactoryFunc)
        {
            _viewFactoryFunc = viewFactoryFunc;
        }

        public IAnticipatorPresenter Create(ApparatusModel model, IBackgroundGroupView backgroundGroup)
        {
            var overlayAnticipators = new Dictionary<int, IAnticipatorView>();
            var backgroundAnticipators = new Dictionary<int, IAnticipatorView>();
            // The view factory is disposed when the loop ends. Views already created stay attached
            // to their layers and in the returned maps.
            using (var anticipatorViewFactory = _viewFactoryFunc())
            {
                var apparatusNodes = backgroundGroup.ApparatusNodes;
                foreach (var cellGroupId in model.CellGroups.Select(cellGroup => cellGroup.Info.CellGroupId))
                {
                    if (apparatusNodes.HasAnticipatorBackgroundRender)
                    {
                        ContainerNode layer = apparatusNodes.GetAnticipatorBackgroundGroupContainer(cellGroupId);
                        var backgroundView = anticipatorViewFactory.CreateBackground(backgroundGroup.Id);
                        // Missing content under an existing layer throws. Views created for
                        // earlier cell groups are then already attached to their layers.
                        if (backgroundView.Content == null)
                        {
                            throw new ArgumentException("Anticipator cannot be null when background render layer is present, it can be because anticipator.object and machine.object resources are inconsistent.");
                        }
                        layer.AddChild(backgroundView);
                        // Because this is an indexer assignment, a cell group id repeated in the
                        // model replaces the earlier view in the map, yet both views stay added to
                        // layers.
                        backgroundAnticipators[cellGroupId] = backgroundView;
                    }

                    if (apparatusNodes.HasAnticipatorOverlayRender)
                    {
                        ContainerNode layer = apparatusNodes.GetAnticipatorOverlayGroupContainer(cellGroupId);
                        var overlayView = anticipatorViewFactory.CreateOverlay(backgroundGroup.Id);
                        if (overlayView.Content == null)
                        {
                            throw new ArgumentException("Anticipator cannot be null when overlay layer is present, it can be because anticipator.object and machine.object resources are inconsistent.");
                        }
                        layer.AddChild(overlayView);
                        overlayAnticipators[cellGroupId] = overlayView;
                    }
                }
            }
            return new AnticipatorPresenter(overlayAnticipators, backgroundAnticipators);
        }

        public IAnticipatorPresenter CreateEmpty()
        {
            return new AnticipatorPresenter(new Dictionary<int, IAnticipatorView>(), new Dictionary<int, IAnticipatorView>());
        }
    }

    public class ReelAnticipationInfo
    {
        /// <summary>
        /// Shared instance with zero rows and zeroed data with a blank sound. It gives zero delay
        /// and index, and PlayScatterLockSound is false.
        /// </summary>
        public static readonly ReelAnticipationInfo NoAnticipation = new ReelAnticipationInfo(0, new ReelAnticipationData(0, 0, string.Empty, 0, Array<string>.Empty, 0));
        private readonly int _anticipaitonRowsCount;
        private readonly ReelAnticipationData _data;
        private readonly bool _hasHitSound;

        public ReelAnticipationInfo(int anticipaitonRowsCount, ReelAnticipationData data, bool hasHitSound = false)
        {
            _anticipaitonRowsCount = anticipaitonRowsCount;
            _data = data;
            _hasHitSound = hasHitSound;
        }

        public int Delay => _data.ReelDelay;
        public int Index => _data.Index;
        /// <summary>
        /// True when there are anticipation rows or a non-blank sound, unless a hit sound is
        /// flagged. For example, 2 rows and no hit sound gives true, while any case with
        /// hasHitSound gives false.
        /// </summary>
        public bool PlayScatterLockSound => (_anticipaitonRowsCount > 0 || !string.IsNullOrWhiteSpace(_data.Sound)) && !_hasHitSound;
    }
}
