/*
 * Disposable map screen layout contract. It exposes container canvases for the left, featured
 * dock, side, top and two tutorial layers, plus view contexts for the dock and the tutorial. It
 * also covers adding and removing canvases, and initializing the gift center button separately
 * from fetching it asynchronously.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Facelift.Map
{
    public interface IFaceliftMapPanelLayout : IDisposable
    {
        ContainerNode LeftPanelCanvas { get; }

        ContainerNode FeaturedDockCanvas { get; }
        
        ContainerNode SidePanelCanvas { get; }

        ContainerNode TopPanelCanvas { get; }

        ContainerNode TutorialLowerCanvas { get; }
        
        ContainerNode TutorialUpperCanvas { get; }

        IViewContext FeaturedDockViewContext { get; }

        IViewContext TutorialViewContext { get; }

        void AddToCanvas(ContainerNode canvas);

        void RemoveFromCanvas(ContainerNode canvas);

        void InitializeGiftCenterButton();

        Task<AbstractButtonNode> GetGiftCenterButtonAsync();
    }
}
