/*
 * Binds one obstacle node's tier states, progress bar, percentage text and character placeholder,
 * each looked up once in the constructor. Callers switch the node to a tier or to the completed
 * state through one shared state component, so the later call wins. They also set an integer
 * percent, which drives both the bar and the label, and parent a character view under the
 * placeholder, whose position is exposed.
 */
using BB.Assets;
using JetBrains.Annotations;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal class ObstacleTrailPreRoundMaximizedObstacleView : UiControl, IObstacleTrailPreRoundMaximizedObstacleView
    {
        [NotNull] private readonly IControlComponentHolder _obstacleStates;
        [NotNull] private readonly ProgressBarNode _obstacleProgress;
        [NotNull] private readonly AbstractTextRendererNode _progressText;
        [NotNull] private readonly ContainerNode _characterPlaceholder;

        public ObstacleTrailPreRoundMaximizedObstacleView([NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _obstacleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_states");
            _obstacleProgress = rootNode.FindByIdAndVerify<ProgressBarNode>("obstacle_progress");
            _progressText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_progress");
            _characterPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("character_ph");
        }

        /// <summary>
        /// This is the placeholder's position from its own transform model, not a world position.
        /// </summary>
        public Vector2D CharacterPosition => _characterPlaceholder.TransformModel.Position;

        public void SetTierNumber(int number)
        {
            _obstacleStates.ToState($"tier_{number}");
        }

        public void SetCompleted()
        {
            _obstacleStates.ToState("completed");
        }

        public void SetProgress(int progressPercent)
        {
            // The bar range is fixed at 0 to 100 so the percent maps directly: 45 fills the bar to
            // 45 and shows "45%". No clamping happens here.
            _obstacleProgress.Numeric.SetValues(0, progressPercent, 100);
            _progressText.SetText($"{progressPercent}%");
        }

        public void SetCharacter(IObstacleTrailPreRoundMaximizedCharacterView characterView)
        {
            // The character becomes a child of the placeholder, so it takes the placeholder's
            // placement.
            _characterPlaceholder.AddChild(characterView);
        }
    }
}
