/*
 * List item for loading more teams. It reports clicks to the observer it is given.
 */
using BB.Features.Teams.Find.Models;
using BB.UI.ModelView;
using Monosyne.MVC;
using System;

namespace BB.Features.Teams.Find.Views
{
	internal interface IFindTeamLoadMoreTemplate : IDataView<FindTeamLoadMoreTemplateModel>, IScrollItem, IDisposable
	{
		void SetObserver(IFindTeamPopupObserver observer);
	}
}
