/*
 * Declares creation of a read-only list of tutorial rack steps.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial {
    using System.Collections.Generic;

    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Steps;

    internal interface ITutorialRackStepsFactory {
        IReadOnlyList<ITutorialRackStep> Create();
    }
}
