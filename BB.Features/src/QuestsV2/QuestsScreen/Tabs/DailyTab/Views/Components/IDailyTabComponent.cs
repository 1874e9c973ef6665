/*
 * Declares the daily tab's view contract: a disposable component that exposes the quest table and
 * two reset timers, and methods that set up or remove the table or show the all-completed and
 * setup-failed states.
 */
using System;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;
using BB.Features.QuestsV2.QuestsScreen.Views.Components;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components
{
    internal interface IDailyTabComponent : IDisposable
    {
        IDailyQuestsTableComponent DailyQuestsTableComponent { get; }
        IResetTimerComponent ResetTimerComponent { get; }
        IResetTimerComponent ResetCompletedQuestsTimerComponent { get; }
        void SetupTableComponent(DailyQuestTilesTableModel questTilesTableModel);
        void RemoveTableComponent();
        void SetAllQuestsCompleted();
        void SetQuestsSetupFailed();
    }
}
