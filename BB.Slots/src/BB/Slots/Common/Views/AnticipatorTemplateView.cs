/*
 * Wraps an anticipator scene used as a template and hands out its anticipator nodes. For an id, it
 * finds that id's background node, detaches the requested anticipator child from the scene tree
 * and returns it, so each node is handed out at most once per template.
 */
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using Monosyne.Scene.Components;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Common;

namespace BB.Slots.Common.Views
{
	[SlotResource(SlotPackages.Main, "anticipator.object", -1)]
	public class AnticipatorTemplateView : SlotViewBase, IAnticipatorTemplateView
	{
		public AnticipatorTemplateView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
		{
		}

		#region Overrides of IAnticipatorTemplateView

		public bool TryExtractBackground(int id, out ControlNode anticipator)
		{
			return TryExtractAnticipator(id, BackgroundAnticipator, out anticipator);
		}

		public bool TryExtractOverlay(int id, out ControlNode anticipator)
		{
			return TryExtractAnticipator(id, OverlayAnticipator, out anticipator);
		}

		#endregion

		#region Implementation

		/// <summary>
		/// For id 2 it looks up "bg_2", then that node's child named anticipatorId. A found child
		/// is detached, so repeating the call for the same id and kind returns false.
		/// </summary>
		private bool TryExtractAnticipator(int id, string anticipatorId, out ControlNode anticipator)
		{
			AbstractNode background = Content.FindById(string.Format("{0}{1}", BackroundPrefix, id));
			if (background != null)
			{
				anticipator = background.FindById<ControlNode>(anticipatorId);
				if (anticipator != null)
				{
					anticipator.RemoveFromParent(ComponentRemoveMode.Forgot);
					return true;
				}
			}
			anticipator = null;
			return false;
		}

		#endregion

		private const string BackroundPrefix = "bg_";
		private const string BackgroundAnticipator = "anticipator_bg";
		private const string OverlayAnticipator = "anticipator_over";
	}
}
