/*
 * Keeps the controllers for the collapsed dock's icons in step with the latest configuration. Each
 * update pairs items by position with the popup's icon components. Controllers whose context is
 * unchanged are kept, new contexts start an async creation, and controllers for contexts no longer
 * present are removed. Created controllers are attached to the parent controller and tracked by
 * context. A per-update cancellation source, linked to the parent's stop token, cancels creations
 * still pending from the previous update.
 */
using BB.Controllers;
using BB.Features.FeaturedDocks.Factories;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BB.Features.FeaturedDocks.Infrastructure
{
    public class FeaturedDockIconsManager : IFeaturedDockIconsManager
    {
        /// <summary>
        /// Holds only controllers whose creation completed. A creation still in flight has no entry
        /// until it finishes.
        /// </summary>
        private readonly Dictionary<FeaturedDockIconContext, ControllerBase> _iconControllers =
            new Dictionary<FeaturedDockIconContext, ControllerBase>();

        private readonly ControllerBase _parentController;

        private readonly ContainerNode _canvas;
        private readonly IReadOnlyList<IFeaturedDockIconComponent> _topIconComponents;
        private readonly IReadOnlyList<IFeaturedDockIconComponent> _iconComponents;
        private readonly IFeaturedDockIconControllerFactory _iconControllerFactory;
        private readonly IFeaturedDockIconContextProvidersHolder _iconContextProvidersHolder;

        /// <summary>
        /// Replaced on every UpdateConfiguration. Because it is linked to the parent's StopToken,
        /// stopping the parent also cancels any pending creations.
        /// </summary>
        private CancellationTokenSource _updateIconsConfigurationTokenSource;

        public FeaturedDockIconsManager(
            ControllerBase parentController,
            IFeaturedDocksCollapsedPopup popup,
            IFeaturedDockIconControllerFactory iconControllerFactory,
            IFeaturedDockIconContextProvidersHolder iconContextProvidersHolder)
        {
            _parentController = parentController;
            _canvas = popup.Content;
            _topIconComponents = popup.TopIconComponents;
            _iconComponents = popup.IconComponents;
            _iconControllerFactory = iconControllerFactory;
            _iconContextProvidersHolder = iconContextProvidersHolder;
        }

        public void UpdateConfiguration(FeaturedDockConfiguration configuration)
        {
            // Cancelling the previous source aborts creations started by the last update before
            // the new ones begin.
            _updateIconsConfigurationTokenSource?.Cancel();
            _updateIconsConfigurationTokenSource?.Dispose();

            _updateIconsConfigurationTokenSource =
                CancellationTokenSource.CreateLinkedTokenSource(_parentController.StopToken);

            // Snapshot of the tracked contexts. Contexts matched by the new configuration are
            // taken out of it, so whatever remains afterwards is stale. For example, with A and B
            // tracked and new items giving B and C: B is matched and kept, C is created and A is
            // removed.
            var previousIconContexts = Enumerable.ToHashSet(_iconControllers.Keys);

            UpdateIconContexts(configuration.CollapsedTopItems, _topIconComponents, previousIconContexts);
            UpdateIconContexts(configuration.CollapsedItems, _iconComponents, previousIconContexts);

            foreach (var item in previousIconContexts)
            {
                RemoveController(item);
            }
        }

        private void UpdateIconContexts(IReadOnlyList<Item> items, IReadOnlyList<IFeaturedDockIconComponent> iconComponents, ICollection<FeaturedDockIconContext> previousIconContexts)
        {
            for (var i = 0; i < items.Count; i++)
            {
                // Items and components are paired by index, so iconComponents must have at least
                // as many entries as items.
                var iconContext = new FeaturedDockIconContext(items[i], iconComponents[i]);

                // Matching uses Equals on the context. If an item moves to another component slot,
                // it forms a new context: it gets a new controller and its old one is removed.
                var same = previousIconContexts.FirstOrDefault(c => c.Equals(iconContext));

                if (same != null)
                {
                    previousIconContexts.Remove(same);
                    continue;
                }

                CreateAndAddIconController(iconContext);
            }
        }

        private void UpdateIconContext(FeaturedDockIconContext iconContext)
        {
            var provider = _iconContextProvidersHolder.Get(iconContext);
            provider.Update(iconContext);
        }

        /// <summary>
        /// Declared async void, so callers do not wait for it. The controller is registered only
        /// once creation finishes, and a result that is not completed leaves nothing registered.
        /// </summary>
        private async void CreateAndAddIconController(FeaturedDockIconContext iconContext)
        {
            var result = await _iconControllerFactory.CreateAsync(
                _parentController.ViewContext, 
                _canvas,
                iconContext,
                _updateIconsConfigurationTokenSource.Token);

            if (!result.IsCompleted)
                return;

            var controller = result.Result;

            _parentController.AddController(controller);
            _iconControllers[iconContext] = controller;

            // The context provider is updated only after the controller exists and is tracked.
            UpdateIconContext(iconContext);
        }

        private void RemoveController(FeaturedDockIconContext iconContext)
        {
            var pair = _iconControllers.FirstOrDefault(x => x.Key.Equals(iconContext));

            // A default pair means no tracked controller matched, for example when that context's
            // creation had not finished. In that case there is nothing to remove.
            if (pair.Equals(default(KeyValuePair<FeaturedDockIconContext, ControllerBase>)))
                return;

            _parentController.RemoveController(pair.Value, true);
            _iconControllers.Remove(pair.Key);
        }
    }
}
