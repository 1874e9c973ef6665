/*
 * Drives the team tutorial by acting as its own step context. The base controller runs the steps
 * built by TeamTutorialStepsFactory, and each step reads admin status, game-cycle state, rule
 * positions and the team popup through this object. Those values all come from the Parameters
 * instance given at construction, so they describe the team screen the tutorial runs over.
 */
using System;
using System.Threading;
using BB.Assets;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Teams.MainTeamScreen.Views;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Tutorial
{
  /// <summary>
  /// Both the tutorial controller and the ITeamTutorialStepsContext its steps receive, which is why
  /// Context returns this same instance.
  /// </summary>
  [UsedImplicitly]
  public class TeamTutorialController : TutorialControllerBase<ITeamTutorialStepsContext>,
    ITeamTutorialStepsContext
  {
    private readonly Parameters _parameters;

    public TeamTutorialController(
      Parameters parameters,
      IUiFactory uiFactory,
      ITutorialFacade tutorialFacade,
      NavigationStack navigationStack,
      IShowTutorialPopupCommand tutorialShowPopupCommand,
      ISceneHolder sceneHolder,
      TeamTutorialStepsFactory factory)
      : base(uiFactory, tutorialFacade, navigationStack, tutorialShowPopupCommand, sceneHolder, factory)
    {
      _parameters = parameters;
    }

    protected override ITeamTutorialStepsContext Context => this;

    /// <summary>
    /// A new array listing the bingo map and slots map scenes is built on every read.
    /// </summary>
    protected override SceneType[] SceneTypes => new[]
    {
      SceneType.BingoMap,
      SceneType.SlotsMap
    };

    /// <summary>
    /// No overlay scene comes from this controller; the tooltip steps show their own invisible
    /// overlay through IOverlayFactory instead.
    /// </summary>
    public override ContainerNode? OverlayScene => null;

    public bool IsGameCycleActive => _parameters.IsGameCycleActive;

    public override bool HasFastInitialization => true;

    protected override bool IsTutorialAvailable() => true;

    public bool IsAdmin => _parameters.IsAdmin;
    /// <summary>
    /// Both rule positions call the stored delegate on every read, so a step gets the position at
    /// the moment it runs, not when the controller was built.
    /// </summary>
    public Vector2D TrophiesRulePosition => _parameters.TrophiesRulePosition();
    public Vector2D AdminRulePosition => _parameters.AdminRulePosition();
    public ITeamPopup TeamPopup => _parameters.TeamPopup;
    /// <summary>
    /// Steps search this base Canvas for reward tooltips and use it as the host node for rule
    /// tooltips.
    /// </summary>
    public ContainerNode View => Canvas;
    /// <summary>
    /// These explicit implementations pass the base class's view context and stop token to the
    /// steps, which check the token between awaits.
    /// </summary>
    IViewContext ITeamTutorialStepsContext.ViewContext => ViewContext;
    CancellationToken ITeamTutorialStepsContext.StopToken => StopToken;
    
    /// <summary>
    /// Bundle of team-screen state handed to the controller. The positions are delegates so they
    /// can be evaluated later, when a step needs them.
    /// </summary>
    public sealed class Parameters
    {
      public readonly bool IsAdmin;
      public readonly bool IsGameCycleActive;
      public readonly Func<Vector2D> TrophiesRulePosition;
      public readonly Func<Vector2D> AdminRulePosition;
      public readonly ITeamPopup TeamPopup;

      public Parameters(
        bool isAdmin,
        bool isGameCycleActive,
        Func<Vector2D> trophiesRulePosition,
        Func<Vector2D> adminRulePosition,
        ITeamPopup teamPopup)
      {
        IsAdmin = isAdmin;
        IsGameCycleActive = isGameCycleActive;
        TrophiesRulePosition = trophiesRulePosition;
        AdminRulePosition = adminRulePosition;
        TeamPopup = teamPopup;
      }
    }
  }
}
