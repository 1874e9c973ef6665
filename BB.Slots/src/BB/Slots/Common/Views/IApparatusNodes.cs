/*
 * Scene nodes of one reel apparatus. Render containers and layer controls cover animation and
 * shadows, and there is a static render control. Optional anticipator background and overlay
 * renders come with flags that report whether they are present. Per cell group containers are
 * looked up by cellGroupId.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    public interface IApparatusNodes
    {
        /// <summary>
        /// The animation and shadow nodes each come as a ContainerNode render plus a ControlNode
        /// layer.
        /// </summary>
        ContainerNode AnimRender { get; }
        ControlNode AnimLayer { get; }
        ContainerNode ShadowRender { get; }
        ControlNode ShadowLayer { get; }
        ControlNode StaticRender { get; }
        ContainerNode AnticipatorBackgroundRender { get; }
        ContainerNode AnticipatorOverlayRender { get; }

        /// <summary>
        /// HasAnticipatorBackgroundRender and HasAnticipatorOverlayRender report whether each
        /// render is present; HasAnticipatorRender is a third flag alongside them.
        /// </summary>
        bool HasAnticipatorBackgroundRender { get; }
        bool HasAnticipatorOverlayRender { get; }
        bool HasAnticipatorRender { get; }

        /// <summary>
        /// Keyed by cell group id; IReelsUnit.GetReelIndexByCellGroupId maps such ids to reel
        /// indexes.
        /// </summary>
        ContainerNode GetCellGroupContainer(int cellGroupId);

        ContainerNode GetAnticipatorBackgroundGroupContainer(int cellGroupId);
        ContainerNode GetAnticipatorOverlayGroupContainer(int cellGroupId);
    }
}
