using BB.Flows.Units;

namespace BB.Bingo.RoomModules.WheelOfOffers.RoundSummary
{
    /// <summary>
    /// The wheel of offers step of the end round flow (one unit per player round).
    /// </summary>
    internal interface IWheelOfOffersLifecycleUnit : ILifecycleUnit
    {
    }
}
