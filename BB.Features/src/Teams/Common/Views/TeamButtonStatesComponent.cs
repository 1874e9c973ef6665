/*
 * Switches the team action button container between leave, join, cancel and ask states for a
 * TeamInfoModel. It forwards clicks on all four buttons as one Clicked event carrying a
 * TeamActionType.
 */
using System;
using BB.Features.Teams.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Common.Views
{
    internal class TeamButtonStatesComponent
    {
        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action<TeamActionType> Clicked = _ => { };

        private readonly IControlComponentHolder _buttonStates;
        private readonly AbstractButtonNode _joinButton;
        private readonly AbstractButtonNode _askButton;

        public TeamButtonStatesComponent(AbstractNode root)
        {
            _buttonStates = root.FindByIdAndVerify<IControlComponentHolder>("btn_container");
            _joinButton = root.FindByIdAndVerify<AbstractButtonNode>("join_btn");
            _askButton = root.FindByIdAndVerify<AbstractButtonNode>("ask_btn");

            _joinButton.Clicked += () => Clicked(TeamActionType.Join);
            _askButton.Clicked += () => Clicked(TeamActionType.Ask);

            // The cancel and leave buttons are wired but not stored, since SetupButtons never
            // changes their own states.
            root.FindByIdAndVerify<AbstractButtonNode>("cancel_btn").Clicked += () => Clicked(TeamActionType.Cancel);
            root.FindByIdAndVerify<AbstractButtonNode>("leave_btn").Clicked += () => Clicked(TeamActionType.Leave);
        }

        /// <summary>
        /// The checks run in a fixed order: own team first, then public, then a pending request,
        /// then ask. For example, a private team with Role Requested shows cancel, while a public
        /// team shows join even with Role Requested.
        /// </summary>
        public void SetupButtons(TeamInfoModel model)
        {
            if (model.IsMyTeam)
            {
                _buttonStates.ToState("leave");
                return;
            }

            if (model.IsPublic)
            {
                _buttonStates.ToState("join");
                // up2 is used whenever joining is blocked, whether by level or because the team is
                // full.
                _joinButton.ToState(model.CanJoin ? "up" : "up2");
            }
            else if (model.Role == TeamRole.Requested)
            {
                _buttonStates.ToState("cancel");
            }
            else
            {
                _buttonStates.ToState("ask");
                // Only the level matters here, because CanJoin ignores capacity for private teams.
                _askButton.ToState(model.IsAllowedByLevel ? "up" : "up2");
            }
        }
    }
}
