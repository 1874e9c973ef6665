using System;

namespace BB.Bingo.Common.Services
{
    /// <summary>
    /// The call form of <see cref="IBingoRoomCommunicationService.SubscribeOnMessage{T}"/> that the
    /// balloons service uses (whether earlier messages are caught); it forwards to the service.
    /// </summary>
    public static class BingoRoomCommunicationServiceExtensions
    {
        public static IDisposable SubscribeOnMessage<T>(this IBingoRoomCommunicationService service, Action<T> action,
            string messageType, bool isCatchingPreviousMessage) where T : class =>
            service.SubscribeOnMessage(action, messageType, isCatchingPreviousMessage);
    }
}
