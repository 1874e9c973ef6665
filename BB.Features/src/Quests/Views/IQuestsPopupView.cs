/*
 * Quests popup that returns a QuestsPopupResult, owns disposables and can be cancelled. It raises
 * ViewShowed, fills itself from a table model, and shows a spinner whose IDisposable handle goes
 * to the caller.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Quests.Common;
using ContentSystem.Scenes;
using System;

namespace BB.Features.Quests.Views
{
    public interface IQuestsPopupView : IContentViewWithResult<QuestsPopupResult>, IDisposableOwner, ICancallable
    {
        event Action ViewShowed;
        void ShowQuests(QuestsTableModel model);
        IDisposable ShowSpinner();
    }
}
