/*
 * Single-column table model that backs the chat list with an in-memory list of row models,
 * reporting each row's runtime type through TypeRole. Adding appends to the list first and then
 * notifies the base class with InsertRow or InsertRows, so DoInsertRows has nothing left to do.
 * Removing calls RemoveRow, and DoRemoveRows deletes the range from the list.
 */
using System;
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.Teams.Chat.Models
{
    public class TeamChatTableModel : Monosyne.MVC.AbstractTableModel
    {
        private readonly List<ITeamChatTableTemplateModel> _data;

        public TeamChatTableModel()
        {
            _data = new List<ITeamChatTableTemplateModel>();
        }

        public override int RowsCount => _data.Count;

        public override int ColumnsCount => 1;

        public override object Data(Monosyne.MVC.Index index)
        {
            return _data[index.Row];
        }

        public void AddItem(ITeamChatTableTemplateModel item)
        {
            _data.Add(item);
            // IndexOf returns the first match, so re-adding an item already present signals a row
            // at its earlier position.
            var index = _data.IndexOf(item);
            if (index >= 0)
            {
                InsertRow(index);
            }
        }

        public void AddItems(ITeamChatTableTemplateModel[] items)
        {
            // A null or empty array leaves the table unchanged.
            if (!items.IsNullOrEmpty())
            {
                _data.AddRange(items);
                // The inserted range starts at the first index of items[0], and its length is the
                // number of added items.
                var index = _data.IndexOf(items[0]);
                if (index >= 0)
                {
                    InsertRows(index, items.Length);
                }
            }
        }

        public void RemoveItem(ITeamChatTableTemplateModel itemData)
        {
            var index = _data.IndexOf(itemData);
            if (index >= 0)
            {
                RemoveRow(index);
            }
        }

        public override Type TypeRole(Monosyne.MVC.Index index)
        {
            return _data[index.Row].GetType();
        }

        protected override bool DoInsertRows(int startRow, int count)
        {
            return true;
        }

        protected override bool DoRemoveRows(int startRow, int count)
        {
            // Every entry in the range is removed.
            _data.RemoveRange(startRow, count);
            return true;
        }
    }
}
