/*
 * Root view of the machine scene. It lazily builds and caches one background group view per id and
 * republishes each group's Shown and Hidden events as machine-level events that carry the group.
 * Disposing the machine disposes every cached group.
 */
using System;
using System.Collections.Generic;
using ContentSystem.Scenes;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    [SlotResource(SlotPackages.Main, "machine.object")]
    internal class MachineView : SlotViewBase, IMachineView
    {
        private readonly Dictionary<int, IBackgroundGroupView> _backgroundGroups;

        public MachineView(ContainerNode root, IHierarchicContentManager contentManager) 
            : base(root, contentManager)
        {
            _backgroundGroups = new Dictionary<int, IBackgroundGroupView>();
        }

        public IBackgroundGroupView GetBackgroundGroup(int id)
        {
            // GetBackgroundGroup(2) looks up the node bg_2 the first time and throws if it is
            // absent. Later calls return the cached instance, so the event handlers are attached
            // only once per group.
            if (!_backgroundGroups.TryGetValue(id, out var group))
            {
                var container = Content.FindById<ControlNode>($"bg_{id}");

                if (container == null)
                    throw new Exception($"Unable to find container for background group {id}!");
                
                group = new BackgroundGroupView(id, container);

                // The lambdas capture this group, so listeners receive the group that raised the
                // event.
                group.Shown += () => BackgroundGroupShown(group);
                group.Hidden += () => BackgroundGroupHidden(group);
                
                _backgroundGroups[id] = group;
            }
            
            return group;
        }
        
        public event Action<IBackgroundGroupView> BackgroundGroupShown = _ => { };
        public event Action<IBackgroundGroupView> BackgroundGroupHidden = _ => { };

        protected override void OnDispose()
        {
            foreach (var group in _backgroundGroups.Values)
            {
                group.Dispose();
            }
        }
    }
}
