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
    }
}
