/*
 * Declares one tutorial step that runs asynchronously against the rack context passed in.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Steps {
    using System.Threading.Tasks;

    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Models;

    internal interface ITutorialRackStep {
        Task ExecuteAsync(TutorialRackContext rackContext);
    }
}
