/*
 * Rules slider that raises events for its next and previous buttons and exposes CurrentPage.
 * ShowPageAsync shows a given page asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Views.Components
{
	public interface IRulesSliderComponent
	{
		event Action NextButtonClicked;

		event Action PreviousButtonClicked;

		int CurrentPage { get; }

		Task ShowPageAsync(Int32 pageNum);
	}
}
