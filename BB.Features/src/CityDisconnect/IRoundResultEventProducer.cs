/*
 * Declares two events: a parameterless change notice, and one that carries a received pending
 * result model.
 */
using System;
using BB.Features.Communication.EndRound.Model;

namespace BB.Features.CityDisconnect
{
    public interface IRoundResultEventProducer
    {
        event Action Changed;
        event Action<PendingResultModel> PendingResultReceived;
    }
}
