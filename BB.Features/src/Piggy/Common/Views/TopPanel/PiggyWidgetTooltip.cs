/*
 * Top panel tooltip for the piggy widget: showing and hiding switch a clickable tooltip control,
 * and SetData maps the piggy status to a state on a second control and writes the label text.
 * Hiding raises Hidden before the hide state is set. An empty bounding rectangle and an unchanged
 * offset are handed back to the base Tooltip placement logic.
 */
using System;
using BB.Assets;
using BB.Features.Models.Piggy;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;
using ContentViewExtensions = BB.Assets.ContentViewExtensions;
using NodeUtils = BB.MonosyneExt.Utils.NodeUtils;
using StateUtils = BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    [SceneResource("dynamic/features/piggy/hud/top", "tooltip#.object")]
    internal class PiggyWidgetTooltip : Tooltip, IPiggyWidgetTooltip
    {
        public event Action Hidden = () => { };

        /// <summary>
        /// Control switched between "show" and "hide" as the tooltip opens and closes.
        /// </summary>
        private readonly IControlComponentHolder _tooltipControl;
        /// <summary>
        /// Control whose state reflects the piggy status and freeze flag.
        /// </summary>
        private readonly IControlComponentHolder _statusControl;

        public PiggyWidgetTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager,
            InputManager touchTranslator)
            : base(rootNode, contentManager, touchTranslator)
        {
            _tooltipControl = rootNode.FindById<IControlComponentHolder>("clickable_tooltip");
            _statusControl = rootNode.FindById<IControlComponentHolder>("tooltip");
        }

        protected override Rectangle GetBoundingRect() => Rectangle.Empty;

        protected override Vector2D HandleOffset(Vector2D offset) => offset;

        protected override void OnShow()
        {
            base.OnShow();
            StateUtils.ToState(_tooltipControl, "show");
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Hidden is raised before the control moves to "hide", so subscribers run while it
            // still holds its earlier state.
            Hidden();
            StateUtils.ToState(_tooltipControl, "hide");
        }

        public virtual void SetData(PiggyInfoModel data)
        {
            // Disabled leaves the status control in its current state; any value outside the four
            // handled ones throws ArgumentOutOfRangeException.
            switch (data.Status)
            {
                case Communication.Dto.PiggyStatus.Locked:
                    StateUtils.ToState(_statusControl, "locked");
                    break;
                case Communication.Dto.PiggyStatus.Active:
                    StateUtils.ToState(_statusControl, "active");
                    break;
                case Communication.Dto.PiggyStatus.Maxed:
                    StateUtils.ToState(_statusControl, "maxed");
                    break;
                case Communication.Dto.PiggyStatus.Disabled:
                    break;
                default: throw new ArgumentOutOfRangeException();
            }

            // Freeze is applied after the status state, so it replaces it: an Active piggy that is
            // frozen ends in "freeze".
            if (data.IsFrozen)
                StateUtils.ToState(_statusControl, "freeze");

            // The label goes into the "tooltip_txt" node under Content on every SetData, whatever
            // the status.
            NodeUtils.ChangeText(Content, data.Label, "tooltip_txt");
        }
    }
}
