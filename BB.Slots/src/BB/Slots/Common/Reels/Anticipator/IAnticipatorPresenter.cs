/*
 * Shows and hides anticipation per cell group id and reports IsEmpty. The factory builds a
 * presenter from an apparatus model and a background group, or builds an empty one.
 */
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Views;

namespace BB.Slots.Common.Reels.Anticipator
{
    public interface IAnticipatorPresenter
    {
        bool IsEmpty { get; }
        void Show(int cellGroupId);
        void Hide(int cellGroupId);
    }

    internal interface IAnticipatorPresenterFactory
    {
        IAnticipatorPresenter Create(ApparatusModel model, IBackgroundGroupView backgroundGroup);
        IAnticipatorPresenter CreateEmpty();
    }
}
