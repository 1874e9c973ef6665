/*
 * Wraps the reward system button. It forwards clicks as Clicked, hosts a tier icon view inside a
 * placeholder node and switches the icon state holder between two named states.
 */
using System;
using BB.Assets;
using BB.Features.OneReward.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    internal class OneRewardButtonComponent: IOneRewardButtonComponent
    {
        private readonly ContainerNode _iconPlaceholder;
        private readonly IControlComponentHolder _iconStates;

        public event Action Clicked = () => { };
        
        public OneRewardButtonComponent(AbstractNode rootNode)
        {
            _iconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("reward_system_icon_ph");
            _iconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_icon_stm");
            rootNode.FindByIdAndVerify<AbstractButtonNode>("reward_system_btn").Clicked +=
                () => Clicked();
        }

        /// <summary>
        /// Adds the given view as a child of the placeholder, and RemoveTierIcon takes the same
        /// instance out again, so callers must keep the reference they added.
        /// </summary>
        public void SetTierIcon(IOneRewardTierView iconView)
        {
            _iconPlaceholder.AddChild(iconView);
        }

        public void RemoveTierIcon(IOneRewardTierView iconView)
        {
            _iconPlaceholder.RemoveChild(iconView);
        }

        public void SetIconState(bool active)
        {
            _iconStates.ToState(active ? "inactive" : "active");
        }
    }
}
