/*
 * Tutorial overlay view over a layout root node. The constructor finds the "fade_ph" container
 * once and exposes it, and attaches progress-bar scaling to the "scale_pbar" nodes.
 */
using BB.Assets;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Coloring.Common.Tutorial.Views
{
	public class ColoringTutorialView : UiControl, IColoringTutorialView
	{
		public ColoringTutorialView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			FadePlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("fade_ph");
			rootNode.AddProgressBarScale(progressBarNodesId: "scale_pbar");
		}

		public ContainerNode FadePlaceholder { get; }

		/// <summary>
		/// Looks up the node on every call and checks it with VerifyElementNotNull, so an unknown
		/// id fails here rather than inside the tooltip component.
		/// </summary>
		public ISaveUpTutorialTooltipComponent CreateTooltipComponent(string nodeId)
		{
			return new SaveUpTutorialTooltipComponent(nodeId, _rootNode.FindById(nodeId).VerifyElementNotNull(nodeId));
		}
	}
}
