/*
 * Wraps the header context-menu content as a one-way tooltip and turns its three buttons into
 * plain C# events. Each event starts with an empty handler, so invoking it needs no null check
 * even when nothing has subscribed. Showing and hiding switch the chat_menu_tooltip node between
 * its show and hide states, and OnHide raises Hiding after the base hide has run, which the
 * controller uses to complete.
 */
using System;
using BB.UI;
using BB.UI.Controls;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Ioc;

namespace BB.Features.Teams.MainTeamHeader.Views
{
    public class TeamHeaderContextMenuTooltip : OneWayTooltip, ITeamHeaderContextMenuTooltip
    {
        public event Action TeamInfoClicked = () => { };
        public event Action FindTeamClicked = () => { };
        public event Action HelpTeamClicked = () => { };
        public event Action Hiding = () => { };
        private readonly IControlComponentHolder _headerMenuTooltip;

        public TeamHeaderContextMenuTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            _headerMenuTooltip = rootNode.FindByIdAndVerify<IControlComponentHolder>("chat_menu_tooltip");
            // Button lambdas read the event field when the click happens, so subscribers added
            // later are still reached.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("team_info_btn").Clicked += () => TeamInfoClicked.Invoke();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("browse_teams_btn").Clicked += () => FindTeamClicked.Invoke();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("help_btn").Clicked += () => HelpTeamClicked.Invoke();
        }

        /// <summary>
        /// Only switches the visual state and does not go through OnHide, so calling it alone does
        /// not raise Hiding.
        /// </summary>
        public void AnimateHide()
        {
            _headerMenuTooltip.ToState("hide");
        }

        protected override void OnShow()
        {
            _headerMenuTooltip.ToState("show");
            base.OnShow();
        }
        
        protected override void OnHide()
        {
            _headerMenuTooltip.ToState("hide"); 
            base.OnHide();
            Hiding.Invoke();
        }

        /// <summary>
        /// Uses the bounds of the whole root node as the tooltip's area.
        /// </summary>
        protected override Rectangle GetBoundingRect()
        {
            return _rootNode.BoundingRect;
        }
    }
}
