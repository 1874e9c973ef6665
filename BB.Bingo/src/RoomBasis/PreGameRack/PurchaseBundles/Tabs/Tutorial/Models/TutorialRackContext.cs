/*
 * Bundles the tutorial rack view and its owning controller into one object that every tutorial
 * step receives, with cancellation taken from the controller.
 */
using System.Threading;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views;
using BB.Controllers;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Models
{
    internal class TutorialRackContext
    {
        public const int ModeAfterTutorialComplete = 1;
        public readonly ITutorialRackView TutorialView;
        public readonly ControllerBase Controller;

        public TutorialRackContext(ITutorialRackView tutorialView, ControllerBase controller)
        {
            TutorialView = tutorialView;
            Controller = controller;
        }

        /// <summary>
        /// Read on each access, and steps check it after every await so they stop once the
        /// controller has stopped.
        /// </summary>
        public CancellationToken Token => Controller.StopToken;
    }
}
