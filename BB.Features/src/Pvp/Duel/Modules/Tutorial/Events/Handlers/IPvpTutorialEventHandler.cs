using BB.EventBus.Handlers;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Events.Handlers
{
    /// <summary>
    /// A tutorial step's handler of the tutorial events raised on the duel bus.
    /// </summary>
    internal interface IPvpTutorialEventHandler : IAsyncEventHandler<PvpTutorialEvent>
    {
    }
}
