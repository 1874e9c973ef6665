using System.Collections.Generic;
using BB.Features.Infra;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.PlayerTournament.Tabs.Participants.Common
{
    public class ParticipantsDataModel : SimpleListModel<ViewModelBase>
    {
        public ParticipantsDataModel(IList<ViewModelBase> dataList) : base(dataList)
        {
        }

        /// <summary>
        /// Raises a change for a single index with a tag, so row templates run the matching tag
        /// branch in SetData.
        /// </summary>
        public void UpdateItem(Index index, int tag)
        {
            OnDataChanged(index, index, tag);
        }

        /// <summary>
        /// The tab view's names for the row tags: the blink sets and removes the black overlay, the
        /// last update lights the current player's row.
        /// </summary>
        public static class Update
        {
            public const int SetBackground = ParticipantsTagConstants.BlackOverlay;
            public const int RemoveBackground = ParticipantsTagConstants.BlackOverlayHidingAnimation;
            public const int UpdateLastColor = ParticipantsTagConstants.LightingAnimation;
        }
    }
}
