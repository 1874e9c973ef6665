/*
 * Table model for the friends-center invitation list. Each row is one entry from Items, and the
 * table has a single column. Data ignores the column and returns Items[index.Row], so a row at or
 * past Items.Count throws.
 */
using System.Collections.Generic;

using Monosyne.MVC;

namespace BB.Features.Bsn.Shared.Models
{
    public class FriendsCenterInvitationDataModel : AbstractTableModel, IFriendsCenterInvitationTableElementModel
    {
        public FriendsCenterInvitationDataModel()
        {
            Items = new List<IFriendsCenterInvitationTableElementModel>();
        }

        public List<IFriendsCenterInvitationTableElementModel> Items { get; }

        public override int RowsCount => Items.Count;

        public override object Data(Index index)
        {
            return Items[index.Row];
        }

        public override int ColumnsCount => 1;
    }
}
