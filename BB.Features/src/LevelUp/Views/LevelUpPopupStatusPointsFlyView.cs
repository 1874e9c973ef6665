/*
 * A simple fly view for status points that places a factory-built tier icon into its ph_trs
 * placeholder, fitted with StretchMode.Fit. Flying is inherited unchanged.
 */
using BB.Features.OneReward;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.LevelUp.Views
{
	internal class LevelUpPopupStatusPointsFlyView : LevelUpPopupSimpleFlyView, ILevelUpPopupStatusPointsFlyView
	{
		public LevelUpPopupStatusPointsFlyView(ContainerNode rootNode, IHierarchicContentManager contentManager, IOneRewardTierViewFactory oneRewardTierViewFactory) : base(rootNode, contentManager)
		{
			rootNode.FindByIdAndVerify<ContainerNode>("ph_trs").AddWithScaling(oneRewardTierViewFactory.CreateIconView(), StretchMode.Fit);
		}
	}
}
