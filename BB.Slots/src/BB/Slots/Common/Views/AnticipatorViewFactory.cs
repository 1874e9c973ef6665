/*
 * Builds anticipator views by pulling nodes out of cached template views. When no cached template
 * still holds the requested node for that id, it creates, caches and uses a new template. Every
 * template it created is disposed together with the factory.
 */
using System;
using System.Collections.Generic;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
	public class AnticipatorViewFactory : IAnticipatorViewFactory
	{
		public AnticipatorViewFactory(ISlotViewsFactory viewFactory)
		{
			_viewFactory = viewFactory;
			_views = new List<IAnticipatorTemplateView>();
		}

		#region Implementation

		public IAnticipatorView CreateOverlay(int id)
		{
			ControlNode node = null;
			foreach (IAnticipatorTemplateView view in _views)
			{
				if (view.TryExtractOverlay(id, out node))
					break;
			}
			// Reached when every cached template has already given up this id's node, for example
			// when a second overlay for id 1 is requested and so needs a second template.
			if (node == null)
			{
				IAnticipatorTemplateView template = _viewFactory.CreateAndInitialize<IAnticipatorTemplateView>();
				_views.Add(template);
				template.TryExtractOverlay(id, out node);
			}
			return new AnticipatorView(node);
		}

		public IAnticipatorView CreateBackground(int id)
		{
			ControlNode node = null;
			foreach (IAnticipatorTemplateView view in _views)
			{
				if (view.TryExtractBackground(id, out node))
					break;
			}
			if (node == null)
			{
				IAnticipatorTemplateView template = _viewFactory.CreateAndInitialize<IAnticipatorTemplateView>();
				_views.Add(template);
				template.TryExtractBackground(id, out node);
			}
			return new AnticipatorView(node);
		}

		#endregion

		#region Implementation of IDisposable

		public void Dispose()
		{
			foreach (IAnticipatorTemplateView view in _views)
			{
				view.Dispose();
			}
		}

		#endregion

		private readonly List<IAnticipatorTemplateView> _views;
		private readonly ISlotViewsFactory _viewFactory;
	}
}
