/*
 * Wraps the duel screen's layout, binding its nodes once in the constructor and exposing them to
 * the duel logic. Each supplied component sets itself up against the same root node. Forfeit and
 * ways-to-win clicks are re-raised as events. The frame pulse and both user profile components
 * come from the layout, and simple methods switch the disconnection indicator, forfeit button and
 * tutorial states.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Assets;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Views;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne;

namespace BB.Features.Pvp.Duel.Views
{
  internal class PvpDuelView : UiControl, IPvpDuelView
  {
    private readonly IControlComponentHolder _disconnectionIndicationStates;
    private readonly IControlComponentHolder _tutorialStates;
    private readonly AbstractButtonNode _forfeitButton;
    
    /// <summary>
    /// Initialised with empty handlers, so raising them needs no null check when nobody subscribed.
    /// </summary>
    public event Action ForfeitButtonClicked = () => { };
    public event Action WaysToWinButtonClicked = () => { };

    public PvpDuelView(ContainerNode rootNode, IPvpDuelComponent[] components, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      // The same opponent_info node also backs OpponentProfile below; here it supplies the
      // tutorial states.
      _tutorialStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("opponent_info");

      // All components are set up before the remaining nodes are looked up.
      components.ForEach(c => c.Setup(rootNode));
      
      _disconnectionIndicationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("disconnection");

      _forfeitButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("back_btn");
      _forfeitButton.Clicked += () => ForfeitButtonClicked();
      rootNode.FindByIdAndVerify<AbstractButtonNode>("ways_to_win_btn").Clicked += () => WaysToWinButtonClicked();

      FramePulse = rootNode.GetFramePulse();
      
      rootNode.AddProgressBarScale(progressBarNodesId: "scale_pbar");
      
      UserProfile = new PvpUserProfileComponent(rootNode.FindByIdAndVerify<AbstractNode>("player_info"));
      OpponentProfile = new PvpUserProfileComponent(rootNode.FindByIdAndVerify<ContainerNode>("opponent_info"));
    }
    
    public IFramePulse FramePulse { get; }
    public IPvpUserProfileComponent UserProfile { get; }
    public IPvpUserProfileComponent OpponentProfile { get; }

    public T GetNode<T>(string id) where T : AbstractNode
    {
      // Unlike the lookups in the constructor, a missing node here throws a feature exception with
      // the requested id.
      var node = _rootNode.FindById<T>(id);
      if (node == null)
        throw new PvpFeatureException("Node with id " + id + " could not be found in duel layout", true);
      return node;
    }

    public void ShowDisconnectionIndication()
    {
      _disconnectionIndicationStates.ToState("show");
    }

    public void HideDisconnectionIndication()
    {
      _disconnectionIndicationStates.ToState("hide");
    }

    public void HideForfeitButton()
    {
      _forfeitButton.ToState("empty");
    }

    public void SetTutorialMode()
    {
      // Blocking events stops forfeit clicks in the tutorial without hiding the button.
      _forfeitButton.BlockEvents = true;
      _tutorialStates.ToState("tutorial");
    }
  }
}
