/*
 * View for one milestone marker on the small overview track. It moves along the X axis and
 * switches its "modes" state holder between a per-type state, "win" and "completed".
 */
using BB.Assets;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    internal class HorseRaceMidgetMilestoneView : UiControl, IHorseRaceMidgetMilestoneView, IDisposableOwner
    {
        private readonly IControlComponentHolder _modeStates;

        public HorseRaceMidgetMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindById<IControlComponentHolder>("modes");
        }

        public void SetPosition(float positionX)
        {
            Content.TransformModel.PositionX = positionX;
        }

        /// <summary>
        /// Only types from Start to Tier_2 are accepted. Each maps to the state "mode" followed by
        /// the type's short value; any other type throws ArgumentOutOfRangeException.
        /// </summary>
        public void SetType(HorseRaceMilestoneType type)
        {
            if(type >= HorseRaceMilestoneType.Start && type <= HorseRaceMilestoneType.Tier_2)
            {
                _modeStates.ToState($"mode{(short)type}");
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(type), type, "State is not supported");
            }
        }

        /// <summary>
        /// Win and completed states go to the same holder as the type, so they replace the "modeN"
        /// state rather than add to it.
        /// </summary>
        public void SetStateWin()
        {
            _modeStates.ToState("win");
        }

        public void SetStateComplete()
        {
            _modeStates.ToState("completed");
        }
    }
}
