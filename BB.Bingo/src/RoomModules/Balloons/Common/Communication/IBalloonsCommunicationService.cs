/*
 * Disposable balloon channel: appearance lists of strings arrive through a historical event
 * source, and collected balloons are reported by a non-null uuid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Core.Events;

namespace BB.Bingo.RoomModules.Balloons.Common.Communication
{
    internal interface IBalloonsCommunicationService : IDisposable
    {
        [NotNull] HistoricalEventSource<IReadOnlyList<string>> BalloonAppearanceReceived { get; }
        
        void SendBalloonCollectedRequest([NotNull] string balloonUuid);
    }
}
