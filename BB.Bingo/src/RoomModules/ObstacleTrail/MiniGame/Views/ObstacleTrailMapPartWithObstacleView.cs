/*
 * Adds an obstacle slot to a map page. On top of the base page behaviour, SetObstacleView stores
 * the obstacle view and attaches it under "obstacle_milestone_ph".
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailMapPartWithObstacleView : ObstacleTrailMapPartView, IObstacleTrailMapPartWithObstacleView
    {
        private readonly ContainerNode _obstaclePlaceholder;
        
        public ObstacleTrailMapPartWithObstacleView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Uses a verified lookup, so any layout used with this type must contain the obstacle
            // placeholder, unlike the base page's optional nodes.
            _obstaclePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("obstacle_milestone_ph");
        }

        public IObstacleTrailObstacleView ObstacleView { get; private set; }

        public void SetObstacleView(IObstacleTrailObstacleView view)
        {
            ObstacleView = view;
            _obstaclePlaceholder.AddChild(ObstacleView);
        }
    }
}
