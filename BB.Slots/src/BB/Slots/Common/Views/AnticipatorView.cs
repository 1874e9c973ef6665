/*
 * Wraps one anticipator node taken from a template and exposes it as Content. Show and Hide switch
 * that node between its "show" and "default" states.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
	public class AnticipatorView : ContentViewBase, IAnticipatorView
	{
		public AnticipatorView(ControlNode node)
		{
			_content = node;
		}

		#region Overrides of ContentViewBase

		public override ContainerNode Content
		{
			get { return _content; }
		}

		#endregion

		#region Implementation of IAnticipatorView

		public void Show()
		{
			_content.ToState("show");
		}

		public void Hide()
		{
			_content.ToState("default");
		}

		#endregion

		private readonly ControlNode _content;
	}
}
