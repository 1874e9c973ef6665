/*
 * Holds one slot's model and loads its icon and silhouette views when the model asks for an icon.
 * The slots unit queues these objects and passes them to slot presenters when slots open. Views
 * and description are read back through the Try methods.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Common.Resources;
using Core;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Minigame.Level.Units
{
    internal class HiddenObjectsSlotViewModel
    {
        private readonly SlotModel                   _slotModel;
        private readonly IHiddenObjectsViewFactory          _viewFactory;
        private          (IContentView, IContentView) _views;

        public HiddenObjectsSlotViewModel(SlotModel slotModel, IHiddenObjectsViewFactory viewFactory)
        {
            _slotModel = slotModel;
            _viewFactory = viewFactory;
        }

        public int ItemId => _slotModel.ItemId;

        public async Task<IOperationResult> InitializeAsync(int levelThemeId, IViewContext viewContext, CancellationToken token)
        {
            // Text-only slots need no views, so they complete without calling the factory.
            if (!_slotModel.ShowIcon)
            {
                return OperationResult.Completed;
            }

            var viewsResult = await _viewFactory.CreateSlotItemViewsAsync(levelThemeId, _slotModel.ItemId,viewContext, token);
            if (viewsResult.IsCancelled)
            {
                return OperationResult.Cancelled;
            }
            _views = viewsResult.Result;
            // If cancellation arrives after loading has finished, both loaded views are disposed
            // right away.
            if (token.IsCancellationRequested)
            {
                _views.Item1.Dispose();
                _views.Item2.Dispose();
            }

            return OperationResult.Completed;
        }

        public bool TryGetViews(out (IContentView, IContentView) views)
        {
            // Succeeds whenever the model asks for an icon. It returns whatever pair
            // InitializeAsync stored, or the default pair if none was stored.
            if (_slotModel.ShowIcon)
            {
                views = _views;
                return true;
            }

            views = default;
            return false;
        }

        public bool TryGetDescription(out string description)
        {
            // Null and empty descriptions both count as absent and yield null.
            if (!String.IsNullOrEmpty(_slotModel.Description))
            {
                description = _slotModel.Description;
                return true;
            }

            description = null;
            return false;
        }
    }
}
