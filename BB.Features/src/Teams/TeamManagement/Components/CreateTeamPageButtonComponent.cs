/*
 * Switches a create-team page button between three named visual states, active, disabled and
 * completed, by passing each state's name to the wrapped button node.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.TeamManagement.Components
{
	internal class CreateTeamPageButtonComponent : ICreateTeamPageButtonComponent
	{
		private readonly AbstractButtonNode _button;

		public CreateTeamPageButtonComponent(AbstractButtonNode button)
		{
			_button = button;
		}

		public void SetActive()
		{
			_button.ToState("active");
		}

		public void SetDisabled()
		{
			_button.ToState("disabled");
		}

		public void SetCompleted()
		{
			_button.ToState("completed");
		}
	}
}
