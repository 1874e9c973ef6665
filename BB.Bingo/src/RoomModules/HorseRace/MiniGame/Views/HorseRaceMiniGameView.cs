/*
 * Loads the horse race mini-game screen and exposes two containers that other code fills with tier
 * and popup views. It also switches the tier between show, hide and static states on the
 * "minigame_screen" node. The base show and hide animations return finished tasks, so the tier
 * state calls carry every visible transition.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using ContentSystem.Ioc.Attributes;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    [Content(Path = "Bingo/Bingo_HorseRace/mini_game/horse_race")]
    internal class HorseRaceMiniGameView : BingoMiniGameViewBase, IHorseRaceMiniGameView
    {
        private readonly IControlComponentHolder _tierStates;

        /// <summary>
        /// The base view receives the root wrapped in a node keyed to aspect ratio. The lookups
        /// below search the unwrapped rootNode as it was passed in.
        /// </summary>
        public HorseRaceMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode.WrapByStateDependsOnAspectRatioNode("minigame", "minigame_screen", true), contentManager)
        {
            _tierStates = rootNode.FindById<IControlComponentHolder>("minigame_screen");
            TierPlaceholder = rootNode.FindById<ContainerNode>("tier_ph");
            PopupPlaceholder = rootNode.FindById<ContainerNode>("popup_ph");
        }

        public ContainerNode TierPlaceholder { get; }
        public ContainerNode PopupPlaceholder { get; }

        public Task ShowTierAsync() => _tierStates.ToStateAsync("show");
        public Task HideTierAsync() => _tierStates.ToStateAsync("hide");
        public void SetTierStatic() => _tierStates.ToState("static");

        /// <summary>
        /// Callers that await this continue at once, with nothing animated.
        /// </summary>
        public override Task ShowAnimatedAsync() => Task.CompletedTask;
        public override Task HideAnimatedAsync() => Task.CompletedTask;
    }
}
