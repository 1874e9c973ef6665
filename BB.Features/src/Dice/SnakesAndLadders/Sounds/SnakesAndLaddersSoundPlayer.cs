/*
 * Adds the mission-completion celebration sound to the common dice sound player by switching a
 * named state holder in the scene to "play".
 */
using BB.Features.Dice.Common.Sound;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.SnakesAndLadders.Sounds
{
	internal class SnakesAndLaddersSoundPlayer : DiceSoundPlayer, ISnakesAndLaddersSoundPlayer
	{
		private readonly IControlComponentHolder _completeMissionCelebrationSoundStates;

		public SnakesAndLaddersSoundPlayer(
			[NotNull]ContainerNode rootNode)
			: base(rootNode)
		{
			// Looked up once by id at construction; the sound method reuses this holder on every
			// call.
			_completeMissionCelebrationSoundStates = 
				rootNode.FindById<IControlComponentHolder>("complete_mission_celebration");
		}

		#region ISnakesAndLaddersSoundPlayer

		public void PlayCompleteMissionCelebrationSound()
		{
			// Synchronous state change; nothing waits for the sound to finish.
			_completeMissionCelebrationSoundStates.ToState("play");
		}
		
		#endregion //ISnakesAndLaddersSoundPlayer
	}
}
