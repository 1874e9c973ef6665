/*
 * Declares an island content view exposing Rectangle bounds, a milestone, a read-only list of
 * cities, a bridge, a parallax control and a focus node, plus methods for city capacity, clouds,
 * the star control and playing a control by string id.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.Islands.Views
{
    public interface IIslandView : IContentView
    {
        Rectangle Bounds { get; }

        IIslandMilestoneView Milestone { get; }
        IReadOnlyList<IIslandCityControl> Cities { get; }
        IIslandBridgeComponent Bridge { get; }
        IIslandCityParallaxControl ParallaxControl { get; }
        AbstractNode FocusNode { get; }
        
        void InitializeCities(int capacity);
        void SetMilestoneView(IIslandMilestoneView islandMilestoneView);
        void SetMilestoneVisibility(bool visible);
        /// <summary>
        /// Yields each cloud placeholder as a string id paired with its ContainerNode.
        /// </summary>
        IEnumerable<(string id, ContainerNode container)> EnumerateCloudsPlaceholders();
        void ShowClouds();
        void HideClouds();
        void HideCloudsAnimated();
        ControlNode GetStarControl();

        Task PlaySafeAsync(string controlId, CancellationToken token);
    }
}
