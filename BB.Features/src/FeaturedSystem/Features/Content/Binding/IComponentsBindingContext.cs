using System.Collections.Generic;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.Animation.Components;
using BB.Features.FeaturedSystem.Modules.Button.Components;
using BB.Features.FeaturedSystem.Modules.TimeCounter.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Countdown = BB.Features.Utils.Countdown;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public interface IComponentsBindingContext
    {
        /// <summary>
        /// The collections are pairs rather than dictionaries, so nothing in the contract rules out
        /// a duplicate node.
        /// </summary>
        IReadOnlyCollection<KeyValuePair<ButtonNode, ButtonComponent>> Buttons { get; }
        /// <summary>
        /// Countdowns are exposed with ComponentModel values, while AddCountdown below takes a
        /// TimeCounterComponent.
        /// </summary>
        IReadOnlyCollection<KeyValuePair<Countdown, ComponentModel>> Countdowns { get; }
        IReadOnlyCollection<KeyValuePair<AbstractNode, AnimationComponent>> Animations { get; }
        IReadOnlyCollection<KeyValuePair<ContainerNode, ComponentModel>> ManageableViews { get; }

        /// <summary>
        /// A typed key/value store. GetData&lt;T&gt; must use the same key and type that
        /// SetData&lt;T&gt; stored.
        /// </summary>
        void SetData<T>(string key, T value);
        T GetData<T>(string key);
        void AddButton(ButtonNode node, ButtonComponent component);
        void AddCountdown(Countdown countdown, TimeCounterComponent component);
        void AddAnimation(AbstractNode animation, AnimationComponent component);
        void AddManageableView(ContainerNode view, ComponentModel component);
        /// <summary>
        /// Lookup uses the numeric component id, not the string id used by the facade setup
        /// methods.
        /// </summary>
        ButtonNode GetButtonNodeById(ulong componentId);
    }
}
