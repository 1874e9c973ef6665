/*
 * The character marker on the minimized track. SetPosition writes its local X, which the minimized
 * widget computes as progress times track length after parenting it under the start placeholder.
 * SetLevelNotStarted puts the "character" state component into "default".
 */
using BB.Assets;
using JetBrains.Annotations;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal class ObstacleTrailPreRoundProgressMinimizedCharacterView : ContentView,
        IObstacleTrailPreRoundProgressMinimizedCharacterView
    {
        [NotNull] private readonly IControlComponentHolder _characterStates;

        public ObstacleTrailPreRoundProgressMinimizedCharacterView([NotNull] ContainerNode content,
            [NotNull] IHierarchicContentManager contentManager) : base(content, contentManager)
        {
            _characterStates = content.FindByIdAndVerify<IControlComponentHolder>("character");
        }

        public void SetPosition(float positionX)
        {
            Content.TransformModel.PositionX = positionX;
        }

        public void SetLevelNotStarted()
        {
            _characterStates.ToState("default");
        }
    }
}
