/*
 * Locked-tab tooltip with a write-only CityTitlePath, shown into a given ContainerNode
 * placeholder.
 */
using BB.Assets;
using BB.Controllers;
using BB.UI.Controls;
using Monosyne.Scene.V3;

namespace BB.Features.GradualUnlock.FeaturedDocks.Views
{
	public interface ITabLockedTooltip : ITooltip, IContentView
	{
		string CityTitlePath
		{
			set;
		}

		void ShowTooltip(ContainerNode placeholder);
	}
}
