/*
 * Builds six named container nodes that divide the map screen into layers: featured dock, lower
 * tutorial, top panel, left panel, side panel and upper tutorial. The constructor creates them,
 * plus two view contexts bound to the featured dock and upper tutorial canvases. AddToCanvas and
 * RemoveFromCanvas attach all six to a host canvas and detach them again, and Dispose releases
 * them. A task-completion source lets callers wait for the left panel's gift button until
 * InitializeGiftCenterButton finds it.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.MonosyneExt;
using Ioc;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.Map
{
    internal class FaceliftMapPanelLayout : IFaceliftMapPanelLayout, IDisposable
    {
        /// <summary>
        /// These are relative draw orders on the host canvas. The featured dock is lowest at 1. The
        /// two tutorial layers bracket the panels: the lower one at 2 sits beneath the top, left
        /// and side panels (4 to 6), and the upper one at 7 sits above them.
        /// </summary>
        private const int FeaturedDockDrawOrder = 1;
        private const int TutorialLowerDrawOrder = 2;
        private const int TopPanelDrawOrder = 4;
        private const int LeftPanelDrawOrder = 5;
        private const int SidePanelDrawOrder = 6;
        private const int TutorialUpperDrawOrder = 7;

        /// <summary>
        /// It is created once per layout and completed at most once, so GetGiftCenterButtonAsync
        /// gives every caller the same task.
        /// </summary>
        private readonly TaskCompletionSource<AbstractButtonNode> _giftCenterButtonCompletion =
            new TaskCompletionSource<AbstractButtonNode>();

        public FaceliftMapPanelLayout(Game game, ViewContextFactory viewContextFactory)
        {
            LeftPanelCanvas = new ContainerNode(game);
            LeftPanelCanvas.Id = "left_panel_canvas";

            SidePanelCanvas = new ContainerNode(game);
            SidePanelCanvas.Id = "side_panel_canvas";

            FeaturedDockCanvas = new ContainerNode(game);
            FeaturedDockCanvas.Id = "featured_canvas";
            // Only the featured dock and upper tutorial canvases get a view context; the factory
            // receives the canvas and a name for it.
            FeaturedDockViewContext = viewContextFactory(FeaturedDockCanvas, "Featured");

            TopPanelCanvas = new ContainerNode(game);
            TopPanelCanvas.Id = "top_panel_canvas";

            TutorialLowerCanvas = new ContainerNode(game);
            TutorialLowerCanvas.Id = "shared_tutorial_lower_canvas";

            TutorialUpperCanvas = new ContainerNode(game);
            TutorialUpperCanvas.Id = "shared_tutorial_upper_canvas";
            TutorialViewContext = viewContextFactory(TutorialUpperCanvas, "TutorialUpper");
        }

        public ContainerNode LeftPanelCanvas { get; }

        public ContainerNode FeaturedDockCanvas { get; }

        public ContainerNode SidePanelCanvas { get; }

        public ContainerNode TopPanelCanvas { get; }

        public ContainerNode TutorialLowerCanvas { get; }

        public ContainerNode TutorialUpperCanvas { get; }

        public IViewContext FeaturedDockViewContext { get; }

        public IViewContext TutorialViewContext { get; }

        public void AddToCanvas(ContainerNode canvas)
        {
            canvas.AddChildWithDrawOrder(FeaturedDockCanvas, FeaturedDockDrawOrder);
            canvas.AddChildWithDrawOrder(TutorialLowerCanvas, TutorialLowerDrawOrder);
            canvas.AddChildWithDrawOrder(TopPanelCanvas, TopPanelDrawOrder);
            canvas.AddChildWithDrawOrder(LeftPanelCanvas, LeftPanelDrawOrder);
            canvas.AddChildWithDrawOrder(SidePanelCanvas, SidePanelDrawOrder);
            canvas.AddChildWithDrawOrder(TutorialUpperCanvas, TutorialUpperDrawOrder);
        }

        public void RemoveFromCanvas(ContainerNode canvas)
        {
            canvas.RemoveChild(TutorialLowerCanvas);
            canvas.RemoveChild(LeftPanelCanvas);
            canvas.RemoveChild(SidePanelCanvas);
            canvas.RemoveChild(FeaturedDockCanvas);
            canvas.RemoveChild(TopPanelCanvas);
            canvas.RemoveChild(TutorialUpperCanvas);
        }

        public void InitializeGiftCenterButton()
        {
            // The search covers only the left panel canvas, so the left panel's content must
            // already be attached there. If no node with id gifts exists, the task stays pending
            // and a later call can still complete it.
            AbstractButtonNode giftButton = LeftPanelCanvas.FindById<AbstractButtonNode>("gifts");
            if (giftButton != null)
            {
                // TrySetResult ignores every call after the first success, so repeated calls keep
                // the first button found.
                _giftCenterButtonCompletion.TrySetResult(giftButton);
            }
        }
        
        public Task<AbstractButtonNode> GetGiftCenterButtonAsync()
        {
            return _giftCenterButtonCompletion.Task;
        }

        public void Dispose()
        {
            LeftPanelCanvas.Dispose();
            SidePanelCanvas.Dispose();
            FeaturedDockCanvas.Dispose();
            TopPanelCanvas.Dispose();
            TutorialLowerCanvas.Dispose();
            TutorialUpperCanvas.Dispose();

            FeaturedDockViewContext.Dispose();
            TutorialViewContext.Dispose();
        }
    }
}
