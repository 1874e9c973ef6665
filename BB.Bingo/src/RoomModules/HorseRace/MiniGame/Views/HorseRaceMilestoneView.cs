/*
 * View for one milestone marker on the main race track. It sets its X position, and switches a
 * "modes" state holder between per-type, "win" and "completed" states. It can also show a promo
 * reward inside the container of the current mode. SetType must run before ShowPromoReward,
 * because it finds that mode's promo state holder and placeholder.
 */
using BB.Assets;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    internal class HorseRaceMilestoneView : UiControl, IHorseRaceMilestoneView, IDisposableOwner
    {
        private readonly IControlComponentHolder _modeStates;

        /// <summary>
        /// Both belong to the container of the last type set and stay null until SetType succeeds.
        /// </summary>
        private IControlComponentHolder? _promoStates;
        private ContainerNode? _promoPlaceholder;

        public HorseRaceMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindById<IControlComponentHolder>("modes");
        }

        public void SetPosition(float positionX)
        {
            Content.TransformModel.PositionX = positionX;
        }

        /// <summary>
        /// Only types from Start to Tier_2 are accepted; other types throw. The state and container
        /// id are both "mode" plus the type's short value. The promo parts are looked up inside
        /// that container, so calling SetType again points them at the new mode.
        /// </summary>
        public void SetType(HorseRaceMilestoneType type)
        {
            if (type >= HorseRaceMilestoneType.Start && type <= HorseRaceMilestoneType.Tier_2)
            {
                _modeStates.ToState($"mode{(short)type}");
                var modeContainer = _rootNode.FindById<ContainerNode>($"mode{(short)type}");
                _promoStates = modeContainer.FindById<IControlComponentHolder>("promo_container");
                _promoPlaceholder = modeContainer.FindById<ContainerNode>("promo_ph");
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(type), type, "State is not supported");
            }
        }

        public void SetStateWin()
        {
            _modeStates.ToState("win");
        }

        public void SetStateComplete()
        {
            _modeStates.ToState("completed");
        }

        /// <summary>
        /// Requires a prior SetType: adds the view to the mode's promo placeholder with scaling,
        /// then switches the promo holder to "show".
        /// </summary>
        public void ShowPromoReward(IContentView view)
        {
            _promoPlaceholder!.AddWithScaling(view);
            _promoStates!.ToState("show");
        }
    }
}
