/*
 * Wraps the bingo win animation placed on a card. PlayAsync drives its states to "play", and when
 * the timeline emits "fly_out", BingoShown fires so a caller can launch a flying item from
 * GetStartWorldPosition.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar.Views
{
    internal class ObstacleTrailBingoAnimationView : ContentView, IObstacleTrailBingoAnimationView
    {
        private readonly IControlComponentHolder _animationStates;
        private readonly ContainerNode _startPlaceholder;
        
        public ObstacleTrailBingoAnimationView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
            ) : base(rootNode, contentManager)
        {
            _animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("win_animation");
            _startPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("fly_ph");
            rootNode.AddEventHandler("fly_out", _ => BingoShown());
        }

        /// <summary>
        /// Initialized with an empty delegate, so the "fly_out" handler can raise it with no null
        /// check even when nothing subscribed.
        /// </summary>
        public event System.Action BingoShown = delegate { };

        public Task PlayAsync(CancellationToken token)
        {
            return _animationStates.ToStateAsync("play", token);
        }

        public Vector2D GetStartWorldPosition()
        {
            // Returns a world position, so a fly animator on another placeholder can start from it
            // wherever the card sits in the hierarchy.
            return _startPlaceholder.TransformModel.WorldTransform.Position;
        }
    }
}
