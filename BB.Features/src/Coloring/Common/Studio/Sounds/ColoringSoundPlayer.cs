/*
 * Controls background music through a "music" state controller: "play" resumes it and "stop"
 * pauses it.
 */
namespace BB.Features.Coloring.Common.Studio.Sounds {
  using BB.Features.Infra.Coordinators;
  using BB.MonosyneExt;
  using BB.MonosyneExt.Utils;
  using Monosyne.Scene.Components;
  using Monosyne.Scene.V3;

  public class ColoringSoundPlayer : IColoringSoundPlayer, IMusicPlayback {
    private readonly IControlComponentHolder _backgroundSoundStates;

    public ColoringSoundPlayer(AbstractNode rootNode) {
      _backgroundSoundStates = rootNode.FindById<IControlComponentHolder>("music")
                                       .VerifyElementNotNull("music");
    }

    /// <summary>
    /// Returns the player itself. Resume and Pause are explicit interface members, so they can be
    /// reached only through this IMusicPlayback reference or a cast.
    /// </summary>
    public IMusicPlayback BackgroundMusicPlayback => this;

    void IMusicPlayback.Resume() {
      _backgroundSoundStates.ToState("play");
    }

    void IMusicPlayback.Pause() {
      _backgroundSoundStates.ToState("stop");
    }
  }
}
