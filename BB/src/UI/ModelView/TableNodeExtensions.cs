/*
 * Looks up models, grid indexes and views in a table node. Model searches scan the whole data
 * model row by row, column by column, and return the first match; view lookups walk only
 * VisibleIndexes and take the ScrollItem of the CurrentVisibleItems entry with the same index,
 * cast to the view type.
 */
using System;
using System.Linq;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3.Widgets;

namespace BB.UI.ModelView
{
	public static class TableNodeExtensions
	{
		public static bool TryFindIndex<TModel>(this TableNode tableNode, Func<TModel, bool> predicate, out Monosyne.MVC.Index index)
		{
			index = default(Monosyne.MVC.Index);
			for (var r = 0; r < tableNode.DataModel.RowsCount; r++)
			{
				for (var c = 0; c < tableNode.DataModel.ColumnsCount; c++)
				{
					var searchIndex = new Monosyne.MVC.Index(r, c);
					var obj = tableNode.DataModel.Data(searchIndex);
					// Null cells and cells of other types fail the pattern match and are skipped.
					if (obj is TModel model && predicate(model))
					{
						index = searchIndex;
						return true;
					}
				}
			}

			return false;
		}

		public static bool TryFindView<TView, TModel>(this TableNode tableNode, Func<TModel, bool> predicate, out TView view) where TView : class
		{
			view = default(TView);
			foreach (var vi in tableNode.VisibleIndexes())
			{
				var index = vi.Index;
				var obj = tableNode.DataModel.Data(index);
				if (obj is TModel model && predicate(model))
				{
					// First throws if no current visible item carries this index, and the cast
					// throws if ScrollItem isn't a TView.
					view = (TView)(object)tableNode.CurrentVisibleItems.First(item => item.Index == index).ScrollItem;
					return true;
				}
			}

			return false;
		}

		public static bool TryFindView<TView>(this TableNode tableNode, Index index, out TView view) where TView : class
		{
			view = default(TView);
			if (tableNode.VisibleIndexes().Any(vi => vi.Index == index))
			{
				view = (TView)(object)tableNode.CurrentVisibleItems.First(item => item.Index == index).ScrollItem;
			}

			// A visible index whose item casts to null still returns false, since success is
			// judged by the view.
			return view != null;
		}

		public static bool TryFindModel<TModel>(this TableNode tableNode, Func<TModel, bool> predicate, out TModel model) where TModel : class
		{
			model = default(TModel);
			for (var r = 0; r < tableNode.DataModel.RowsCount; r++)
			{
				for (var c = 0; c < tableNode.DataModel.ColumnsCount; c++)
				{
					var searchIndex = new Index(r, c);
					// as turns other types into null, so like the pattern match above it skips
					// them, but it requires TModel to be a reference type.
					var data = tableNode.DataModel.Data(searchIndex) as TModel;
					if (data != null && predicate(data))
					{
						model = data;
						return true;
					}
				}
			}

			return false;
		}

		public static System.Collections.Generic.IList<(TView View, TModel Model)> GetVisibleViewModelPairs<TView, TModel>(this TableNode tableNode)
			where TView : class
		{
			var result = new System.Collections.Generic.List<(TView View, TModel Model)>();
			foreach (var vi in tableNode.VisibleIndexes())
			{
				var index = vi.Index;
				// A direct cast, so a visible cell holding another type throws instead of being
				// skipped.
				var model = (TModel) tableNode.DataModel.Data(index);
				var view = (TView)(object)tableNode.CurrentVisibleItems.First(item => item.Index == index).ScrollItem;
				result.Add((view, model));
			}

			return result;
		}

		public static System.Collections.Generic.IReadOnlyList<TView> GetVisibleViews<TView>(this TableNode tableNode)
			where TView : class
		{
			var result = new System.Collections.Generic.List<TView>();
			foreach (var vi in tableNode.VisibleIndexes())
			{
				var index = vi.Index;
				var view = (TView)(object)tableNode.CurrentVisibleItems.First(item => item.Index == index).ScrollItem;
				result.Add(view);
			}

			return result;
		}
	}
}
