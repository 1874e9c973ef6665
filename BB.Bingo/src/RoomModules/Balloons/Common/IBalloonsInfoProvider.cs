/*
 * Disposable balloon module info provider. It publishes round configuration through a historical
 * event source and exposes the non-null info model and pre-round balloons. It also exposes a
 * nullable round model along with flags for whether the round and the BFF widget are configured.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using BB.Bingo.RoomModules.Balloons.Common.Models;
using BB.Bingo.Room.Modules.Common;
using Core.Events;

namespace BB.Bingo.RoomModules.Balloons.Common
{
    internal interface IBalloonsInfoProvider : IModuleInfoProvider, ISkinInfoProvider, IDisposable
    {
        [NotNull]
        HistoricalEventSource<BalloonsRoundModel> RoundConfigReceived { get; }
        [NotNull]
        BalloonsInfoModel InfoModel { get; }
        [CanBeNull]
        BalloonsRoundModel RoundModel { get; }
        bool IsRoundConfigured { get; }
        [NotNull]
        IReadOnlyList<BalloonBffModel> PreRoundBalloons { get; }
        bool IsBffWidgetConfigured { get; }

        /// <summary>
        /// As the name states, this hands out the summary model and clears it; the result may be
        /// null.
        /// </summary>
        [CanBeNull]
        BalloonsSummaryModel GetAndClearSummaryModel();
    }
}
