/*
 * Shows a countdown telling the player how long to wait before requesting again. Setting Time
 * rewrites the text, and Show and Hide send "show" and "hide" events to the inner tooltip node's
 * state machine.
 */
using System;
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Description.Common;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
    public class MustWaitTooltip : UiControl, IMustWaitTooltip
    {
        /// <summary>
        /// The {0} slot receives the countdown string, and the line break splits the message over
        /// two lines of the multiline text node.
        /// </summary>
        private static readonly string MustWaitFormat =
            "Must wait {0}" + StringConstants.NewLine + "to request again.";

        private readonly ControlNode _tooltip;
        private readonly MultilineBitmapTextNode _time;

        public MustWaitTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _tooltip = _rootNode.FindByIdAndVerify<ControlNode>("tooltip");
            _time = _tooltip.FindByIdAndVerify<MultilineBitmapTextNode>("time");
        }

        /// <summary>
        /// Write-only. Each assignment formats the value with ToCountdown and replaces the whole
        /// text, so it must be set again each time the remaining time changes.
        /// </summary>
        public TimeSpan Time
        {
            set => _time.SetText(
                string.Format(
                    MustWaitFormat,
                    value.ToCountdown()));
        }

        public void Show()
        {
            Tooltip_Show();
        }

        public void Hide()
        {
            Tooltip_Hide();
        }

        private void Tooltip_Show()
        {
            _tooltip.StateMachine.SendEvent("show");
        }

        private void Tooltip_Hide()
        {
            _tooltip.StateMachine.SendEvent("hide");
        }
    }
}
