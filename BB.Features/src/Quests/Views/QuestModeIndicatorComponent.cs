/*
 * Drives the quest mode icons on a tile. Show switches the states node to the layout for the given
 * maximum number of modes, then animates each mode icon whose number is in the quest's mode list.
 * When the root has no "mc_questMode_states" node, Show and Hide do nothing.
 */
using System.Linq;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Quests.Views
{
	public class QuestModeIndicatorComponent : IQuestModeIndicatorComponent
	{
		private const string ModeName = "mc_mode";

		private readonly IControlComponentHolder _modeStates;
		private readonly ContainerNode _rootNode;

		public QuestModeIndicatorComponent(ContainerNode rootNode)
		{
			_rootNode = rootNode;
			_modeStates = rootNode.FindById<IControlComponentHolder>("mc_questMode_states");
		}

		private bool ModeExists => _modeStates != null;

		public void Show(int layoutMaxDisplayedModes, int[] questModelModes)
		{
			if (!ModeExists)
			{
				return;
			}

			// For example, a maximum of 3 selects the state "mc_mode3".
			_modeStates.ToState($"mc_mode{layoutMaxDisplayedModes}");
			SetUpModes(questModelModes);
		}

		public void Hide()
		{
			if (!ModeExists)
			{
				return;
			}

			_modeStates.ToState("hide");
		}

		private void SetUpModes(int[] modes)
		{
			foreach (var modeIndicator in _rootNode.FindByIdPattern<ControlNode>(ModeName))
			{
				// Each matching id must be the prefix followed by digits. For example, "mc_mode2"
				// gives 2. Anything else makes int.Parse throw.
				var modeNumberFromName = int.Parse(modeIndicator.Id.Replace(ModeName, string.Empty));

				// Icons whose number is listed play "anim". All the other icons are reset to
				// "default".
				var state = modes.Contains(modeNumberFromName) ? "anim" : "default";

				modeIndicator.ToState(state);
			}
		}
	}
}
