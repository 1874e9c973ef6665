/*
 * Plays Blast sounds through state holders in the scene. Win sounds pick a skin state by outcome,
 * and IMusicPlayback stops or restarts the background music through the music states.
 */
using BB.Features.Blast.Common.Models;
using BB.Features.Infra.Coordinators;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Sounds
{
  internal class BlastSoundPlayer : IBlastSoundPlayer, IMusicPlayback
  {
    private readonly IControlComponentHolder _backgroundSoundStates;
    private readonly IControlComponentHolder _winSoundStates;

    public BlastSoundPlayer(ContainerNode rootNode)
    {
      _winSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("sounds");
      _backgroundSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("music");
    }

    /// <summary>
    /// The D format uses the enum's numeric value, the same skin_ naming the cells use, so an
    /// outcome whose value is 3 selects skin_3.
    /// </summary>
    public void PlayWinSound(BlastPickOutcomeType winType) =>
      _winSoundStates.ToState($"skin_{winType:D}");

    public void Pause() => _backgroundSoundStates.ToState("stop");

    public void Resume() => _backgroundSoundStates.ToState("play");
  }
}
