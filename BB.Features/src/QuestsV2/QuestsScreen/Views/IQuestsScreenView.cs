/*
 * A content view that yields a QuestsScreenPopupResult; it raises one event for each tab's click,
 * switches tabs through SetTab and exposes the daily tab component.
 */
using System;
using BB.Assets;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components;

namespace BB.Features.QuestsV2.QuestsScreen.Views
{
    internal interface IQuestsScreenView : IContentViewWithResult<QuestsScreenPopupResult>
    {
        event Action DailyTabClicked;
        event Action RewardTabClicked;
        
        IDailyTabComponent DailyTabComponent { get; }
        void SetTab(QuestsScreenTab tab);
    }
}
