/*
 * Wraps a powerup widget's node tree. The constructor looks up the sun placeholder, the finger
 * placeholder and the powerups button once, and re-raises the button's clicks as this component's
 * own Clicked event. The add and remove methods each touch only their own placeholder.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Ftue.PowerupStore
{
    public class FtuePowerupWidgetComponent: IFtuePowerupWidgetComponent
    {
        /// <summary>
        /// Starting with an empty handler lets Clicked be raised without a null check.
        /// </summary>
        public event Action Clicked = () => { };

        public const string SunPlaceholderId = "sun_plc";

        public const string PowerupsButtonId = "powerups";

        private readonly ContainerNode _sunPlaceholder;
        private readonly ContainerNode _fingerPlaceholder;

        public FtuePowerupWidgetComponent(ContainerNode rootNode)
        {
            _sunPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>(SunPlaceholderId);
            _fingerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("finger_plc");

            var powerupsPanel = rootNode.FindByIdAndVerify<ContainerNode>("power_panel");
            // The button is searched inside power_panel, not across the whole root.
            var clickButton = powerupsPanel.FindByIdAndVerify<AbstractButtonNode>(PowerupsButtonId);
            clickButton.Clicked += () => Clicked();
        }

        public void AddSun(IContentView sun) => _sunPlaceholder.AddChild(sun);

        public void AddFinger(IContentView finger) => _fingerPlaceholder.AddChild(finger);

        /// <summary>
        /// Pass the same view given to AddSun; RemoveFinger follows the same pairing with
        /// AddFinger.
        /// </summary>
        public void RemoveSun(IContentView sun) => _sunPlaceholder.RemoveChild(sun);

        public void RemoveFinger(IContentView finger) => _fingerPlaceholder.RemoveChild(finger);
    }
}
