/*
 * Declares the merge message service. It exposes historical event sources for panel config and
 * item progress, plus paired calls to subscribe to and unsubscribe from messages.
 */
using Core.Events;
using BB.Bingo.RoomModules.Merge.Common.Models;

namespace BB.Bingo.RoomModules.Merge.Common.Communication.Services
{
    internal interface IMergeCommunicationService
    {
        HistoricalEventSource<MergePanelConfigModel> PanelConfigReceived { get; }
        
        HistoricalEventSource<MergeProgressModel> ItemsProgressReceived { get; }
        
        void SubscribeOnMessages();
        
        void UnsubscribeFromMessages();
    }
}
