/*
 * Listens for string events on a node and turns each one into a timed effect. The parameter
 * "containerId:effectName:duration" names a container under the root, an effect loaded from
 * effectsPath/effectName, and how long it stays. AttachToRoot must run first: it records the root
 * and events node, takes the frame pulse used for waiting, registers ownership on the root and
 * installs an event filter. At most one effect component is kept per container, and a new event
 * for the same container disposes the previous one. Dispose and re-attaching both unsubscribe and
 * dispose every stored component.
 */
using System;
using System.Collections.Generic;
using BB.Assets.Download;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Assets.Components
{
    public class DynamicEffectsLauncher : IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DynamicEffectsLauncher));

        private readonly IRemoteResourceLoader _resourceLoader;
        private readonly string _effectsPath;

        private ContainerNode _rootNode;
        private NodeEventCallbackFilter _eventFilter;
        private IFramePulse _framePulse;
        private ContainerNode _eventsNode;

        /// <summary>
        /// Keyed by container id and holds the live component for each container, so it can be
        /// replaced or disposed later.
        /// </summary>
        private readonly Dictionary<string, DynamicViewComponent<UiControl>> _effects =
            new Dictionary<string, DynamicViewComponent<UiControl>>();

        public DynamicEffectsLauncher(
            IRemoteResourceLoader resourceLoader,
            string effectsPath)
        {
            _resourceLoader = resourceLoader;
            _effectsPath = effectsPath;
        }

        public void AttachToRoot(ContainerNode root, ContainerNode eventsNode)
        {
            // Re-attaching first releases ownership of the old root and disposes its effects, so
            // one launcher never serves two roots.
            if (_rootNode != null)
            {
                Detach();
            }

            _rootNode = root;
            _eventsNode = eventsNode;
            _framePulse = NodeUtils.GetFramePulse(_rootNode);
            
            // Matched by RemoveOwnership in Detach; Dispose goes through Clear only and does not
            // remove it.
            _rootNode.AddOwnership(this);

            SubscribeToResourceEvents();
        }

        public void Dispose()
        {
            Clear();
        }

        private void Detach()
        {
            _rootNode.RemoveOwnership(this);

            Clear();
        }

        private void Clear()
        {
            UnsubscribeFromResourceEvents();

            _effects.Values.DisposeAll();
            _effects.Clear();

            _rootNode = null;
            _framePulse = null;
            _eventsNode = null;
        }

        private void SubscribeToResourceEvents()
        {
            // The predicate limits the filter to string-parameter events; OnEventPosted checks the
            // type again before using it.
            _eventFilter = new NodeEventCallbackFilter(e => e is ParamEvent<string>);
            _eventFilter.EventPosted += OnEventPosted;
            _eventsNode.EventFilters.Add(_eventFilter);
        }

        private void UnsubscribeFromResourceEvents()
        {
            // The null check makes unsubscribing repeatable, so Clear can run from both Detach and
            // Dispose, or before any attach.
            if (_eventFilter != null)
            {
                _eventsNode.EventFilters.Remove(_eventFilter);
                _eventFilter.EventPosted -= OnEventPosted;
                _eventFilter = null;
            }
        }

        private void OnEventPosted(Event e)
        {
            if (e is ParamEvent<string> extendedEvent && TryParseEvent(extendedEvent.Param, out var parseResult))
            {
                Log.Debug("Effect event received : " + extendedEvent.Param);
                LaunchEffect(parseResult.ContainerId, parseResult.EffectName, parseResult.Duration);
            }
        }

        private static bool TryParseEvent(string parameters, out (string ContainerId, string EffectName, int Duration) parseResult)
        {
            try
            {
                // For example, "fx_box:sparkle:2000" parses to container "fx_box", effect
                // "sparkle" and duration 2000. Fewer than three parts, a non-numeric duration or a
                // null parameter throws and is caught here. Parts after the third are ignored.
                var args = parameters.Split(':');
                parseResult = (args[0], args[1], int.Parse(args[2]));

                return true;
            }
            catch (Exception)
            {
                Log.Warn("Invalid event format: " + parameters);
                parseResult = (null, null, 0);

                return false;
            }
        }

        /// <summary>
        /// Declared async void, so OnEventPosted regains control at the first await and does not
        /// wait for the effect to finish.
        /// </summary>
        private async void LaunchEffect(string containerId, string effectName, int duration)
        {
            var effectComponent = GetEffectsViewComponent(containerId, effectName);
            if (effectComponent == null) return;

            var viewComponent = await effectComponent.LoadAsync();
            if (viewComponent != null)
            {
                // Waits the parsed duration on the frame pulse taken from the root at attach time.
                await GameTimer.Wait(duration, _framePulse);

                // If another event for the same container arrived meanwhile, this component was
                // disposed and IsLoadingRequested is false, so the newer effect is left alone.
                if (effectComponent.IsLoadingRequested)
                {
                    effectComponent.Unload();
                    Log.Debug("Effect unloaded: " + effectName);
                }
            }
            else
            {
                Log.Debug("Effect load failed or cancelled: " + effectName);
            }
        }

        private DynamicViewComponent<UiControl> GetEffectsViewComponent(string containerId, string effectName)
        {
            // Looked up from the root node, which may differ from the node whose events are
            // watched.
            var container = _rootNode.FindById<ContainerNode>(containerId);
            if (container == null)
            {
                Log.Warn("Container with id: " + containerId + " was not found for effect: " + effectName);
                return null;
            }

            // Disposing the previous component cancels its pending load and removes and disposes
            // its view.
            if (_effects.TryGetValue(containerId, out var component))
            {
                component.Dispose();
            }

            // The factory captures effectName, so the path is fixed per component; for example,
            // effectsPath "fx" and name "sparkle" load "fx/sparkle".
            component = new DynamicViewComponent<UiControl>(container, async token =>
                await _resourceLoader.LoadAsync<UiControl>($"{_effectsPath}/{effectName}", token));

            _effects[containerId] = component;

            return component;
        }
    }
}
