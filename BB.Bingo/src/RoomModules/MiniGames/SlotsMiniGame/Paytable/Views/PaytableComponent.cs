using System.Collections.Generic;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Paytable.Views
{
    /// <summary>
    /// The paytable's rows: "payrow_N", and "payrow_htg_N" for the rows of collection items. A row
    /// is made once, on its first request.
    /// </summary>
    internal class PaytableComponent : IPaytableComponent
    {
        private readonly ContainerNode _rootNode;
        private readonly Dictionary<string, IPayTableRowComponent> _rows = new Dictionary<string, IPayTableRowComponent>();

        public PaytableComponent(ContainerNode rootNode)
        {
            _rootNode = rootNode;
        }

        public IPayTableRowComponent GetPayRow(int number, bool forHtg)
        {
            var id = forHtg ? $"payrow_htg_{number}" : $"payrow_{number}";
            if (!_rows.TryGetValue(id, out var row))
            {
                row = new PayTableRowComponent(_rootNode.FindById<ContainerNode>(id), number);
                _rows[id] = row;
            }

            return row;
        }
    }
}
