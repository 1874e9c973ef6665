/*
 * Declares the disposable minions message service. It exposes historical event sources for card
 * configs, progress bar updates and releases, and an event source for creature steps. Confirm
 * calls are sent back addressed by card and creature ids.
 */
using System;
using Core.Events;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Bingo.RoomModules.Minions.Common.Models.Actions;

namespace BB.Bingo.RoomModules.Minions.Common.Communication.Services
{
    public interface IMinionsCommunicationService : IDisposable
    {
        HistoricalEventSource<MinionsCardConfigsModel> CardConfigsReceived { get; }
        
        HistoricalEventSource<MinionsProgressBarUpdateModel> ProgressBarUpdate { get; }
        
        HistoricalEventSource<MinionsReleaseModel> CreatureReleased { get; }
        
        /// <summary>
        /// Unlike the other three sources, this one is a plain EventSource rather than a
        /// HistoricalEventSource.
        /// </summary>
        EventSource<MinionsStepModel> CreaturesStepReceived { get; }
        
        void SendCreatureReleaseConfirm(int cardId, int creatureId);
        
        void SendProgressBarUnlockConfirm(int cardId);
        
        void SendCreatureDieConfirm(int cardId, int creatureId);
        
        /// <summary>
        /// Collect confirmation also carries the cell index, unlike the other confirm calls.
        /// </summary>
        void SendCollectConfirm(int cardId, int creatureId, int cellIndex);
    }
}
