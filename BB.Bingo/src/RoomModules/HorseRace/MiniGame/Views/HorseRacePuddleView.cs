/*
 * A loadable puddle graphic whose content can be shifted along X, stretched horizontally, and
 * switched between size states on its "puddle" node.
 */
using BB.Assets;
using ContentSystem.Ioc.Attributes;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    [Content(Path = "Bingo/Bingo_HorseRace/mini_game/horse_race_puddle")]
    internal class HorseRacePuddleView : UiControl, IHorseRacePuddleView
    {
        private readonly IControlComponentHolder _states;
        public HorseRacePuddleView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _states = rootNode.FindById<IControlComponentHolder>("puddle");
        }

        /// <summary>
        /// The width comes from the loaded content's bounding rect as an int. Callers use it when
        /// sizing puddles against the track.
        /// </summary>
        public int BoundWidth => Content.BoundingRect.Width;

        public void SetPosition(float positionX) => Content.TransformModel.PositionX = positionX;

        /// <summary>
        /// Calls ToStateSafe rather than ToState, with whatever state name the caller supplies.
        /// </summary>
        public void SetSizeState(string state) => _states.ToStateSafe(state);

        /// <summary>
        /// Only the X scale changes, so the puddle stretches or shrinks in width while keeping its
        /// height.
        /// </summary>
        public void SetScale(float scale) => Content.TransformModel.ScaleX = scale;
    }
}
