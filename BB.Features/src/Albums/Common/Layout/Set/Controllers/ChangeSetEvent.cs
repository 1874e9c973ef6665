/*
 * Event announcing a change of the displayed set, carrying the set view model and whether the
 * change came from initialization or navigation; the private constructor forces use of the two
 * factories.
 */
using BB.Controllers;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
	internal class ChangeSetEvent : IEvent
	{
		public readonly SetViewModel ViewModel;
		public readonly ChangeSetMode Mode;

		private ChangeSetEvent(SetViewModel viewModel, ChangeSetMode mode)
		{
			ViewModel = viewModel;
			Mode = mode;
		}

		public static ChangeSetEvent CreateInitialization(SetViewModel viewModel)
		{
			return new ChangeSetEvent(viewModel, ChangeSetMode.Initialization);
		}

		public static ChangeSetEvent CreateNavigation(SetViewModel viewModel)
		{
			return new ChangeSetEvent(viewModel, ChangeSetMode.Navigation);
		}
	}
}
