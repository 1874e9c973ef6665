/*
 * Switch popup set up from a SwitchTeamViewModel. It raises Switch, Cancel and Appeared events and
 * resolves to Unit.
 */
using BB.Assets;
using BB.Features.Teams.CommonModules.Switch.Models;
using Monosyne;
using System;

namespace BB.Features.Teams.CommonModules.Switch.Views
{
	internal interface ISwitchTeamPopup : IContentViewWithResult<Unit>
	{
		event Action SwitchClicked;
		event Action CancelClicked;
		event Action Appeared;
		void Setup(SwitchTeamViewModel viewModel);
	}
}
