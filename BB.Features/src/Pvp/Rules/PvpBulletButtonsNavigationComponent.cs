/*
 * Drives the row of bullet buttons under the rules pages. Each child named slider_btn_ plus a
 * number becomes a bullet keyed by that number. Clicking its inner slider_btn requests that page,
 * and SetActivePage puts the matching bullet in active and every other bullet in inactive.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Collections.Generic;
using BB.UI.ModelView;
using BB.Utils;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Pvp.Rules
{
    internal class PvpBulletButtonsNavigationComponent : IPvpPagesNavigationComponent
    {
        private readonly IDictionary<int, ControlNode> _bulletButtons;
        
        public event Action<int> PageRequested = a => { };

        public PvpBulletButtonsNavigationComponent(ContainerNode rootNode)
        {
            _bulletButtons = rootNode.FindIndexed<ControlNode>("slider_btn_");
            _bulletButtons.ForEach(bulletButton => SubscribeOnButtonClick(bulletButton.Value, bulletButton.Key));
        }

        /// <summary>
        /// An id with no matching bullet leaves every bullet inactive. The popup treats these ids
        /// as its page_ numbers, so both sets of numbers need to match.
        /// </summary>
        public void SetActivePage(int bulletButtonId)
        {
            foreach (var bulletButton in _bulletButtons)
            {
                bulletButton.Value.ToState(bulletButton.Key == bulletButtonId ? "active" : "inactive");
            }
        }

        private void SubscribeOnButtonClick(ContainerNode buttonContainerNode, int buttonId)
        {
            // buttonId is captured per call, so each handler requests its own bullet's number.
            buttonContainerNode.FindByIdAndVerify<AbstractButtonNode>("slider_btn").Clicked += () => 
                PageRequested(buttonId);
        }
    }
}
