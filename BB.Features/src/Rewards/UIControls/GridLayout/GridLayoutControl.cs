/*
 * Lays out nodes as rows in one container and fits that container into a fixed layout rectangle.
 * Each element is scaled to the template element size and placed after the previous one in its
 * row. After every addition, the rows are re-positioned by the align mode, the whole grid is
 * shrunk uniformly to fit the rectangle, and it is centered. Fill feeds views in order according
 * to a template's per-row column counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Layouts.Segments;
using Monosyne.Models;
using Monosyne.Scene.V3;
using Monosyne.Transforms;
using Rectangle = Monosyne.Rectangle;

namespace BB.Features.Rewards.UIControls.GridLayout
{
	public class GridLayoutControl : ContentViewBase, IGridLayoutControl
	{
		public override ContainerNode Content => _grid;

		private readonly Rectangle _layoutRect;

		private readonly Rectangle   _tempElemSize;
		private readonly Vector2D    _tempSpacings;
		private readonly SegmentAlignMode _alignMode;

		private readonly Game _game;

		private readonly ContainerNode _grid;

		private bool IsGridEmpty => _grid.Children.Count == 0;


		public GridLayoutControl(Rectangle layoutRect, Rectangle tempElemSize, Vector2D tempSpacings, SegmentAlignMode alignMode, Game game)
		{
			_layoutRect = layoutRect;

			_tempElemSize = tempElemSize;
			_tempSpacings = tempSpacings;
			_alignMode = alignMode;

			_game = game;
			_grid = new ContainerNode(_game);
		}

		/// <summary>
		/// GetRow appends only a single row when the index is past the end. So a rowIndex two or
		/// more beyond the last row still lands in the next new row, not at that index.
		/// </summary>
		public void AddElement(AbstractNode element, int rowIndex)
		{
			ContainerNode row = GetRow(rowIndex);
			AddElementInRow(element, row);
			RefreshGrid();
		}

		/// <summary>
		/// Dequeue throws InvalidOperationException if views run out before the template is full.
		/// Views left over after the template is full are not added.
		/// </summary>
		public void Fill(IEnumerable<AbstractNode> views, IGridTemplate template)
		{
			var queue = new Queue<AbstractNode>(views);
			for (int rowIndex = 0; rowIndex < template.RowCount; rowIndex++)
			{
				int columnsCount = template.GetColumnCount(rowIndex);
				for (int j = 0; j < columnsCount; j++)
				{
					AbstractNode view = queue.Dequeue();
					AddElement(view, rowIndex);
				}
			}
		}


		private ContainerNode GetRow(int rowIndex)
		{
			IReadOnlyList<AbstractNode> rows = _grid.Children;
			if (rowIndex >= rows.Count)
			{
				return AddRow();
			}

			return _grid.Children[rowIndex] as ContainerNode;
		}

		private ContainerNode AddRow()
		{
			var row = new ContainerNode(_game);
			_grid.AddChild(row);
			// A row starts with zero width and the template element height, and its width grows as
			// elements are appended.
			row.BoundingRect = new Rectangle(0, 0, 0, _tempElemSize.Height);
			return row;
		}

		private void AddElementInRow(AbstractNode element, ContainerNode row)
		{
			// The row's current width already includes the spacing after each earlier element:
			// with width 100 and spacing 10, the third element sits at x = 220.
			element.TransformModel.Position = new Vector2D(row.BoundingRect.Width, 0);
			element.TransformModel.Scale = CalcElementScale(element.BoundingRect);
			row.AddChild(element);

			// This leaves one trailing spacing in every row width, which CalcGridSize and
			// CalcRowPosition subtract or add back.
			row.BoundingRect.Width += (int)(_tempElemSize.Width + _tempSpacings.X);
		}

		private void RefreshGrid()
		{
			if (IsGridEmpty) return;
			RefreshGridTransform();
		}
		
		private void AligningRows(Vector2D gridSize)
		{
			IReadOnlyList<AbstractNode> rows = _grid.Children;

			for (int i = 0; i < rows.Count; i++)
			{
				rows[i].TransformModel.Position = CalcRowPosition(i, gridSize);
			}
		}

		private Vector2D CalcRowPosition(int rowIndex, Vector2D gridSize)
		{
			IReadOnlyList<AbstractNode> rows = _grid.Children;
			AbstractNode row = rows[rowIndex];

			// Reads the previous row's position, which AligningRows has just set, so rows must be
			// positioned in index order.
			float posy = rowIndex == 0 ? 0 : rows[rowIndex - 1].TransformModel.Position.Y + _tempElemSize.Height + _tempSpacings.Y;

			float posX = 0;
			if (_alignMode != SegmentAlignMode.Start)
			{
				// Example: grid width 320 and a two-element row width 220 with spacing 10 give 110
				// for End alignment and 55 for Center alignment, which centers the 210-wide
				// content.
				posX = Math.Max(0, gridSize.X - row.BoundingRect.Width + _tempSpacings.X);
				if (_alignMode == SegmentAlignMode.Center) posX /= 2f;
			}

			return new Vector2D(posX, posy);
		}

		private void RefreshGridTransform()
		{
			TransformModel transform = _grid.TransformModel;
			transform.Scale = Vector2D.One;

			Vector2D gridSize = CalcGridSize();
			AligningRows(gridSize);

			Vector2D scale = CalcGridScale(gridSize);
			transform.Scale = scale;
			// The size is scaled so that the centering uses the grid's on-screen size.
			gridSize *= scale;

			Vector2D position = CalGridPosition(gridSize);
			transform.Position = position;
		}
		
		private Vector2D CalcGridScale(Vector2D gridSize)
		{
			// Capping at 1 means the grid only shrinks: layout 300x200 and grid 600x100 give a
			// uniform scale of 0.5.
			float px = Math.Min(1, _layoutRect.Width / gridSize.X);
			float py = Math.Min(1, _layoutRect.Height / gridSize.Y);
			float scale = Math.Min(px, py);
			return new Vector2D(scale, scale);
		}

		private Vector2D CalcGridSize()
		{
			IReadOnlyList<AbstractNode> rows = _grid.Children;
			
			// Rows are non-empty here because RefreshGrid skips empty grids, so Max does not
			// throw. Both width and height drop one trailing spacing.
			float w = rows.Max(r => r.BoundingRect.Width) - _tempSpacings.X;

			float h = 0f;
			foreach (AbstractNode row in rows)
			{
				h += row.BoundingRect.Height + _tempSpacings.Y;
			}

			h -= _tempSpacings.Y;

			return new Vector2D(w, h);
		}

		private Vector2D CalGridPosition(Vector2D gridSize)
		{
			// The grid is centered in the layout rectangle, and the offset is clamped so it never
			// goes negative.
			float x = Math.Max(0, (_layoutRect.Width - gridSize.X) / 2);
			float y = Math.Max(0, (_layoutRect.Height - gridSize.Y) / 2);
			return new Vector2D(x, y);
		}
		
		private Vector2D CalcElementScale(Rectangle elementRect)
		{
			// Maps the element's own size to the template size: a 50x50 element with a 100x80
			// template gets scale (2, 1.6).
			float x = (float)_tempElemSize.Width / elementRect.Width;
			float y = (float)_tempElemSize.Height / elementRect.Height;
			return new Vector2D(x, y);
		}
	}
}
