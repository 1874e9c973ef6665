/*
 * Drives one slot of the panel of items to find. The slot shows a text description, an item icon
 * with its silhouette, or both, and plays its open and found states. The slot's state node is
 * looked up by id as "slot_{id}", while the other nodes use fixed ids under the same root. Icon
 * views are swapped in place: the previous pair is removed before the new pair is added.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.HiddenObjects.Minigame.Level.Components
{
    internal class HiddenObjectsSlotComponent : IHiddenObjectsSlotComponent
    {
        private readonly IControlComponentHolder   _slotStates;
        private readonly IControlComponentHolder   _viewStates;
        private readonly ContainerNode             _itemPlaceholder;
        private readonly ContainerNode             _silhouettePlaceholder;
        private readonly AbstractTextRendererNode  _descriptionTextNode;
        /// <summary>
        /// Views currently placed in the two placeholders. They are null until the first icon setup
        /// and are replaced on each later icon setup.
        /// </summary>
        private          IContentView              _itemView;
        private          IContentView              _silhouetteView;

        public HiddenObjectsSlotComponent(int id, AbstractNode rootNode)
        {
            _slotStates  = rootNode.FindByIdAndVerify<IControlComponentHolder>($"slot_{id}");
            _viewStates  = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_states");
            _itemPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_ph");
            _silhouettePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("item_ph_silhouette");
            _descriptionTextNode  = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_description");
        }

        /// <summary>
        /// Each Setup overload picks the layout state that matches what it was given: "text",
        /// "icon_text" or "icon".
        /// </summary>
        public void Setup(string description)
        {
            SetDescription(description);
            _viewStates.ToState("text");
        }

        public void Setup(IContentView iconView, IContentView silhouetteView, string description)
        {
            SetIconViews(iconView, silhouetteView);
            SetDescription(description);
            _viewStates.ToState("icon_text");
        }

        public void Setup(IContentView iconView, IContentView silhouetteView)
        {
            SetIconViews(iconView, silhouetteView);
            _viewStates.ToState("icon");
        }

        public Task OpenAsync()
        {
            return _slotStates.ToStateAsync("open");
        }

        public Task CloseAsync()
        {
            // Closing plays "found", the state for a collected slot.
            return _slotStates.ToStateAsync("found");
        }

        private void SetDescription(string description)
        {
            _descriptionTextNode.SetText(description);
        }

        private void SetIconViews(IContentView iconView, IContentView silhouetteView)
        {
            ReplaceView(_itemPlaceholder, iconView, ref _itemView);
            ReplaceView(_silhouettePlaceholder, silhouetteView, ref _silhouetteView);
        }

        private static void ReplaceView(ContainerNode placeholder, IContentView newIconView, ref IContentView oldIconView)
        {
            // The old view is removed with Reset mode before the new one is scaled into the
            // placeholder. The ref field is then updated so the next call removes this view. On
            // the first call the old view is still null.
            placeholder.RemoveChild(oldIconView, Monosyne.Components.ComponentRemoveMode.Reset);
            placeholder.AddWithScaling(newIconView, StretchMode.Scale);
            oldIconView = newIconView;
        }
    }
}
