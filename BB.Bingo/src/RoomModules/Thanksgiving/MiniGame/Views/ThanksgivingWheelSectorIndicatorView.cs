/*
 * Wraps a container node as remote-resource content and adds only a settable sector number on top
 * of the base view.
 */
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.MenuUI;
using Monosyne.Scene.V3.ProceduralShapes;

#pragma warning disable CS0108, CS0114

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    /// <summary>
    /// Sector indicator content; SectorId records which sector this indicator belongs to.
    /// </summary>
    internal class ThanksgivingWheelSectorIndicatorView: RemoteResourceContentView, IThanksgivingWheelSectorIndicatorView
    {
        /// <summary>
        /// Starts at zero, the default for an int, until a caller assigns it, and no range is
        /// checked here.
        /// </summary>
        public int SectorId { get; set; }
        
        /// <summary>
        /// Passes both arguments straight to the base constructor and does no setup of its own.
        /// </summary>
        public ThanksgivingWheelSectorIndicatorView(ContainerNode content, IHierarchicContentManager contentManager) : base(content, contentManager) { }
    }
}
