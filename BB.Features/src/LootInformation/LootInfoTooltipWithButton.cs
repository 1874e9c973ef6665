/*
 * Tooltip with one link button. The constructor finds button_link in the scene, checking the
 * lookup with VerifyElementNotNull, and forwards the button's clicks as ButtonClicked. OnHide
 * raises TooltipHidden before the base hide logic runs.
 */
using BB.MonosyneExt;
using BB.UI.Controls;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using static Monosyne.Rectangle;
using BB.UI;
using static BB.MonosyneExt.TypeExtensions;

namespace BB.Features.LootInformation
{
    public class LootInfoTooltipWithButton : OneWayTooltip, ILootInfoTooltipWithButton
    {
        /// <summary>
        /// Empty default handlers let both events be raised without null checks.
        /// </summary>
        public event Action ButtonClicked = delegate { };
        public event Action TooltipHidden = delegate { };

        private readonly AbstractButtonNode _linkBtn;

        public LootInfoTooltipWithButton(ContainerNode rootNode, IHierarchicContentManager contentManager,
            InputManager inputManager) : base(
            rootNode, contentManager, inputManager)
        {
            _linkBtn = rootNode.FindById<AbstractButtonNode>("button_link").VerifyElementNotNull("button_link");
            _linkBtn.Clicked += () => { ButtonClicked(); };
        }

        protected override Rectangle GetBoundingRect() => _rootNode.BoundingRect;

        protected override void OnHide()
        {
            TooltipHidden();
            base.OnHide();
        }
    }
}
