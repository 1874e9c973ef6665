/*
 * Plays the adventure-mode sound cues by switching state holders in the scene. The constructor
 * finds three holders by id under the root node. Each Play method moves one of them to its "play"
 * state.
 */
using BB.Features.Dice.Common.Sound;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Adventure.Sounds
{
	internal class AdventureSoundPlayer : DiceSoundPlayer, IAdventureSoundPlayer
	{
		/// <summary>
		/// Holder with id "progress_item_appear", used when progress items appear.
		/// </summary>
		private readonly IControlComponentHolder _appearUpdateProgressItemSoundStates;
		private readonly IControlComponentHolder _goalProgressChangedSoundStates;
		private readonly IControlComponentHolder _changeBoardSoundStates;

		public AdventureSoundPlayer(ContainerNode rootNode)
			: base(rootNode)
		{
			_appearUpdateProgressItemSoundStates = rootNode.FindById<IControlComponentHolder>("progress_item_appear");
			// The goal-progress cue is bound to the node with id "progress_decrease".
			_goalProgressChangedSoundStates = rootNode.FindById<IControlComponentHolder>("progress_decrease");
			// The board-change cue is bound to the node with id "replace_sound".
			_changeBoardSoundStates = rootNode.FindById<IControlComponentHolder>("replace_sound");
		}

		public void PlayAppearUpdateProgressItemsSound()
		{
			_appearUpdateProgressItemSoundStates.ToState("play");
		}

		public void PlayUpdateGoalProgressSound()
		{
			_goalProgressChangedSoundStates.ToState("play");
		}

		public void PlayChangeBoardSound()
		{
			_changeBoardSoundStates.ToState( "play" );
		}
	}
}
