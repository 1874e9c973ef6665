/*
 * Collects the results of one binding pass. It holds a string-keyed bag of arbitrary data and
 * ordered lists that pair bound scene nodes with their components, for buttons, countdowns,
 * animations and manageable views. Binders add entries while the tree is bound, and readers use
 * the read-only collections afterwards. The lists keep insertion order and accept duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.Animation.Components;
using BB.Features.FeaturedSystem.Modules.Button.Components;
using BB.Features.FeaturedSystem.Modules.TimeCounter.Components;
using BB.Features.Utils;
using BB.Utils;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class ComponentsBindingContext : IComponentsBindingContext
    {
        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();
        private readonly List<KeyValuePair<ButtonNode, ButtonComponent>> _buttons = new List<KeyValuePair<ButtonNode, ButtonComponent>>();
        private readonly List<KeyValuePair<Countdown, ComponentModel>> _countdowns = new List<KeyValuePair<Countdown, ComponentModel>>();
        private readonly List<KeyValuePair<AbstractNode, AnimationComponent>> _animations = new List<KeyValuePair<AbstractNode, AnimationComponent>>();
        private readonly List<KeyValuePair<ContainerNode, ComponentModel>> _manageableViews = new List<KeyValuePair<ContainerNode, ComponentModel>>();

        public IReadOnlyCollection<KeyValuePair<ButtonNode, ButtonComponent>> Buttons => _buttons;
        public IReadOnlyCollection<KeyValuePair<Countdown, ComponentModel>> Countdowns => _countdowns;
        public IReadOnlyCollection<KeyValuePair<AbstractNode, AnimationComponent>> Animations => _animations;
        public IReadOnlyCollection<KeyValuePair<ContainerNode, ComponentModel>> ManageableViews => _manageableViews;

        public void SetData<T>(string key, T value)
        {
            // A later write under the same key replaces the earlier one; values are stored as
            // object.
            _data[key] = value;
        }

        public T GetData<T>(string key)
        {
            // A missing key is resolved by GetWithDefault. The cast to T throws
            // InvalidCastException when the stored value is of another type.
            return (T) _data.GetWithDefault(key);
        }

        public void AddButton(ButtonNode node, ButtonComponent component)
        {
            _buttons.Add(new KeyValuePair<ButtonNode, ButtonComponent>(node, component));
        }

        public void AddCountdown(Countdown countdown, TimeCounterComponent component)
        {
            // Stored as the base ComponentModel, so readers of Countdowns must cast back to reach
            // TimeCounterComponent members.
            _countdowns.Add(new KeyValuePair<Countdown, ComponentModel>(countdown, component));
        }

        public void AddAnimation(AbstractNode animation, AnimationComponent component)
        {
            _animations.Add(new KeyValuePair<AbstractNode, AnimationComponent>(animation, component));
        }

        public void AddManageableView(ContainerNode view, ComponentModel component)
        {
            _manageableViews.Add(new KeyValuePair<ContainerNode, ComponentModel>(view, component));
        }

        public ButtonNode GetButtonNodeById(ulong componentId)
        {
            // Linear search that returns the node of the first button added with that id. With no
            // match, FirstOrDefault yields a default pair whose Key is null.
            return Buttons.FirstOrDefault(pair => pair.Value.ComponentId == componentId).Key;
        }
    }
}
