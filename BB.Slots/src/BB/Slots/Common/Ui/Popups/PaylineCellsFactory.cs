/*
 * Builds the small diagrams for the paylines pages: one grid per payline group, marking which reel
 * cells the payline covers. MapPaylineCells must run first. It briefly creates a machine view to
 * measure where each cell group sits, turns those positions into whole-cell grid coordinates, and
 * stores one list of (cell position, on-payline) pairs per payline group, along with the grid's
 * size in cells. GeneratePaylinePages reads that stored state. It sizes one slot per diagram, fits
 * as many slots per row and per row count as the page allows, spreads the leftover space between
 * them and splits the diagrams across numbered page containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Paytable;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Popups
{
    internal class PaylineCellsFactory : IPaylineCellsFactory
    {
        private readonly ISlotViewsFactory _slotSceneFactory;
        /// <summary>
        /// One entry per payline group. Each entry lists every cell of every cell group, with its
        /// grid position in cell units and whether the payline group covers it.
        /// </summary>
        private readonly List<List<Tuple<Vector2D, bool>>> _paylineItems;

        /// <summary>
        /// Width and height of the cell grid, counted in cells. Set by MapPaylineCells and used by
        /// GeneratePaylinePages to size each diagram.
        /// </summary>
        private Size _paylineItemSize;

        public PaylineCellsFactory(ISlotViewsFactory slotSceneFactory)
        {
            _slotSceneFactory = slotSceneFactory;

            _paylineItems = new List<List<Tuple<Vector2D, bool>>>();
        }

        public void MapPaylineCells(IApparatus apparatus)
        {
            // Cleared so that mapping again replaces the previous result instead of appending to
            // it.
            _paylineItems.Clear();

            // The machine view exists only to measure cell group containers. It is disposed once
            // all positions are read, before the payline pass.
            var machine = _slotSceneFactory.Create<IMachineView>();
            var machineModel = apparatus.Model;

            // Bounds of all cell positions in cell units. They give the grid size at the end of
            // the method.
            var minX = float.PositiveInfinity;
            var maxX = float.NegativeInfinity;
            var minY = float.PositiveInfinity;
            var maxY = float.NegativeInfinity;

            // The smallest world X and the smallest world Y across all group corners. The two
            // minima may come from different groups. Together they form the origin, so the
            // leftmost and topmost groups land at coordinate 0.
            var minOffsetX = float.MaxValue;
            var minOffsetY = float.MaxValue;

            var cellGroupLeftUpCornerPositions = new Vector2D[machineModel.CellGroups.Length];

            var backGroupView = machine.GetBackgroundGroup(apparatus.BackGroup.Id);

            for (var cgId = 0; cgId < machineModel.CellGroups.Length; ++cgId)
            {
                var cellGroup = machineModel.CellGroups[cgId];
                var cellGroupContainer = backGroupView.ApparatusNodes.GetCellGroupContainer(cellGroup.Info.CellGroupId);
                // Converted through the parent into world space, so that groups under different
                // parents can be compared.
                var cellGroupPos = cellGroupContainer
                    .Parent.CalculateLocalToWorld(cellGroupContainer.TransformModel.Position);
                cellGroupLeftUpCornerPositions[cgId] = cellGroupPos;

                if (minOffsetX > cellGroupPos.X)
                {
                    minOffsetX = cellGroupPos.X;
                }

                if (minOffsetY > cellGroupPos.Y)
                {
                    minOffsetY = cellGroupPos.Y;
                }
            }

            var cellGroupsOffset = new Vector2D(minOffsetX, minOffsetY);

            var cellGroupsRelativeAppartusPositionMap = new Dictionary<int, List<Vector2D>>();

            for (var cgId = 0; cgId < machineModel.CellGroups.Length; ++cgId)
            {
                var cellGroup = machineModel.CellGroups[cgId];
                var cellGroupContainer = backGroupView.ApparatusNodes.GetCellGroupContainer(cellGroup.Info.CellGroupId);
                // Each group is treated as one column: a cell is as wide as the container, and the
                // container's height is split evenly among its cells.
                var groupCellSize = new Vector2D(cellGroupContainer.BoundingRect.Width,
                    cellGroupContainer.BoundingRect.Height / cellGroup.Cells.Length);

                var groupRelativePosition = (cellGroupLeftUpCornerPositions[cgId] - cellGroupsOffset);
                // Example: groups at world X 100 and 300 with width 200 give column indices 0 and
                // 1. A group starting at the minimum Y starts at row 0.
                var relative = new Vector2D(groupRelativePosition.X / groupCellSize.X,
                    groupRelativePosition.Y / groupCellSize.Y);
                var cellGroupPositions = new List<Vector2D>();
                // Keyed by CellGroupId, so Add throws if two cell groups share an id.
                cellGroupsRelativeAppartusPositionMap.Add(cellGroup.Info.CellGroupId, cellGroupPositions);
                for (var i = 0; i < cellGroup.Cells.Length; ++i)
                {
                    // Cells stack downward, one unit apart. Three cells from row 0 take rows 0, 1
                    // and 2.
                    var cellPos = relative + new Vector2D(0, i);
                    cellGroupPositions.Add(cellPos);
                    if (cellPos.X < minX)
                    {
                        minX = cellPos.X;
                    }

                    if (cellPos.Y < minY)
                    {
                        minY = cellPos.Y;
                    }

                    if (cellPos.X > maxX)
                    {
                        maxX = cellPos.X;
                    }

                    if (cellPos.Y > maxY)
                    {
                        maxY = cellPos.Y;
                    }
                }
            }

            machine.Dispose();

            foreach (var paylineGroupModel in machineModel.PaylineGroups)
            {
                var paylist = new List<Tuple<Vector2D, bool>>();
                foreach (var keyValues in cellGroupsRelativeAppartusPositionMap)
                {
                    var groupId = keyValues.Key;
                    // The group is looked up by id so that its Cells line up by index with the
                    // position list built in the same order.
                    var cellGroup = Array.Find(machineModel.CellGroups, g => g.Info.CellGroupId == groupId);
                    var cellGroupPositions = keyValues.Value;
                    for (var i = 0; i < cellGroup.Cells.Length; ++i)
                    {
                        var cellOrderId = cellGroup.Cells[i].OrderId;
                        var cellPos = cellGroupPositions[i];
                        // A cell is marked only if some payline in this group names both its cell
                        // group id and its cell order id.
                        var contains = Array.Exists(paylineGroupModel.Paylines,
                            p => p.CellGroupId == groupId && p.CellOrderId == cellOrderId);
                        paylist.Add(new Tuple<Vector2D, bool>(cellPos, contains));
                    }
                }

                _paylineItems.Add(paylist);
            }

            // The extent is rounded and then 1 is added, so cell counts are inclusive. Columns 0–1
            // and rows 0–2 give a 2×3 grid.
            _paylineItemSize = new Size((int)Math.Round(maxX - minX) + 1, (int)Math.Round(maxY - minY) + 1);
        }

        public ContainerNode[] GeneratePaylinePages(Game game, Size pageSize, GameComponent owner)
        {
            // Template views are created only to read the empty cell size and the payline view
            // size. The owner holds them, and they are never placed on a page.
            var paylineCellEmptyView = _slotSceneFactory.CreateAndInitialize<IPaylineCellEmptyView>();
            owner.AddOwnership(paylineCellEmptyView);
            var emptyCellSize = paylineCellEmptyView.CellSize;

            var paylineTemplateView = _slotSceneFactory.CreateAndInitialize<IPaylineView>();
            owner.AddOwnership(paylineTemplateView);
            var paylineSize = paylineTemplateView.PaylineSize;

            // Diagram size in pixels: grid cells times the empty cell size. Filled cells are
            // placed on the same spacing.
            var contentSize = new Size(_paylineItemSize.Width * emptyCellSize.Width,
                _paylineItemSize.Height * emptyCellSize.Height);
            // A slot is as wide as the diagram plus the payline view, and as tall as the taller of
            // the two.
            var paylinePageSize = new Size(contentSize.Width + paylineSize.Width,
                paylineSize.Height > contentSize.Height ? paylineSize.Height : contentSize.Height);
            // Integer division, so partial slots are dropped. A 1000×600 page with 300×200 slots
            // gives 3 per row, 3 rows and 9 per page.
            var maxPaylinesByRow = pageSize.Width / paylinePageSize.Width;
            var maxPaylinesByColumn = pageSize.Height / paylinePageSize.Height;
            var maxPaylinePages = maxPaylinesByRow * maxPaylinesByColumn;
            var rows = maxPaylinesByColumn;
            // When every diagram fits on one page, the row count shrinks to what is needed. With 5
            // diagrams and 3 per row, that gives 2 rows and 6 per page.
            if (_paylineItems.Count <= maxPaylinePages)
            {
                rows = (int)Math.Ceiling((float)_paylineItems.Count / maxPaylinesByRow);
            }

            maxPaylinePages = maxPaylinesByRow * rows;

            // Leftover space is spread into the gaps between slots. Max(1, …) keeps a single row
            // or column from dividing by zero. In the example, the gaps are (1000−900)/2 = 50 wide
            // and (600−400)/1 = 200 tall, so each slot grows to 350×400.
            var deltaMaxPaylinesByRow = Math.Max(1, maxPaylinesByRow - 1);
            var deltaMaxPaylinesByColumn = Math.Max(1, rows - 1);
            var deltaPageSize = new Size((pageSize.Width - paylinePageSize.Width * maxPaylinesByRow) / deltaMaxPaylinesByRow,
                (pageSize.Height - paylinePageSize.Height * rows) / deltaMaxPaylinesByColumn);

            paylinePageSize = new Size(paylinePageSize.Width + deltaPageSize.Width,
                paylinePageSize.Height + deltaPageSize.Height);

            var containersCount = 0;

            var containers = new List<ContainerNode>();

            // The first page is created up front, so the result always holds at least "page_0",
            // even when no payline is mapped.
            var container = new ContainerNode(game, maxPaylinePages)
            {
                Id = "page_0"
            };
            owner.AddOwnership(container);
            containers.Add(container);

            for (var paylineId = 0; paylineId < _paylineItems.Count; ++paylineId)
            {
                // Page index for this diagram. With 9 per page, diagram 9 opens "page_1".
                var containerOffset = (int)Math.Floor((float)paylineId / maxPaylinePages);
                if (!Equals(containerOffset, containersCount))
                {
                    containersCount = containerOffset;
                    container = new ContainerNode(game, maxPaylinePages)
                    {
                        Id = $"page_{containerOffset}"
                    };
                    containers.Add(container);
                }

                var localPaylineId = paylineId - containerOffset * maxPaylinePages;

                var paylineCellItems = _paylineItems[paylineId];
                var paylineView = _slotSceneFactory.CreateAndInitialize<IPaylineView>();
                // Payline numbers shown to the player start at 1.
                paylineView.SetPaylineNumber(paylineId + 1);
                foreach (var paylineCellItem in paylineCellItems)
                {
                    var pos = paylineCellItem.Item1;
                    var paylineCell = paylineCellItem.Item2
                        ? (IContentView)_slotSceneFactory.CreateAndInitialize<IPaylineCellFilledView>() :
                        (IContentView)_slotSceneFactory.CreateAndInitialize<IPaylineCellEmptyView>();
                    // Positions in cell units are scaled by the empty cell size. Each payline view
                    // owns its cell views.
                    paylineView.AddPaylineCell(paylineCell,
                        new Vector2D(pos.X * emptyCellSize.Width, pos.Y * emptyCellSize.Height));
                    paylineView.AddOwnership(paylineCell);
                }

                container.AddChild(paylineView);

                // Grid placement inside the page. With 3 per row, local index 4 sits at column 1,
                // row 1, which is (350, 400) in the example above.
                var localPaylineColumn = localPaylineId % maxPaylinesByRow;
                var localPaylineRow = localPaylineId / maxPaylinesByRow;
                paylineView.Content.TransformModel.Position = new Vector2D(paylinePageSize.Width * localPaylineColumn,
                    paylinePageSize.Height * localPaylineRow);
            }

            return containers.ToArray();
        }
    }
}
