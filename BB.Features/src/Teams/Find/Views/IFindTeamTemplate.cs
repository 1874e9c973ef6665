/*
 * One team row in the find list, bound to a TeamInfoModel. It exposes a tooltip anchor position
 * and reports clicks to its observer.
 */
using BB.Features.Teams.Common.Models;
using BB.UI.ModelView;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.MVC;
using System;

namespace BB.Features.Teams.Find.Views
{
	internal interface IFindTeamTemplate : IScrollableListComponentElement, IDataView<TeamInfoModel>, IScrollItem, IDisposable
	{
		Vector2D TooltipPosition { get; }

		void SetObserver(IFindTeamPopupObserver observer);
	}
}
