/*
 * Wraps the friends button found under "friends_btn", re-raises its clicks as this view's Clicked
 * event and drives two state-based indicators on it. During construction the button is moved into
 * a scaling wrapper, and the online-friends cap is read once from the "friends_indicator" config.
 * Callers switch the new-feature or requests badge through _amountCount states and pass a raw
 * online count that is mapped to one of three _onlineFriendsCounter states.
 */
using System;
using BB.Assets;
using BB.Assets.Nodes;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.App.Panels.Side.Views
{
  [SceneResource("builtin/hud/friends", "friends_nfc_button@.object")]
  public class OpenNewFriendsCenterButtonView : UiControl, IOpenNewFriendsCenterButtonView
  {
    /// <summary>
    /// Starts as an empty delegate, so the forwarding handler can invoke it even when nothing has
    /// subscribed.
    /// </summary>
    public event Action Clicked = () => { };

    private readonly ControlNode _amountCount;
    private readonly ControlNode _onlineFriendsCounter;
    private readonly AbstractTextRendererNode _onlineFriendsText;
    private readonly int _maxOnlineFriendsCount;

    public OpenNewFriendsCenterButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
    {
      var button = _rootNode.FindByIdAndVerify<ButtonNode>("friends_btn");
      _amountCount = button.FindByIdAndVerify<ControlNode>("amount_cont");
      _onlineFriendsCounter = button.FindByIdAndVerify<ControlNode>("online_friends");
      _onlineFriendsText = button.FindByIdAndVerify<AbstractTextRendererNode>("online_friends_counter");
      JoinTooltipPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("tooltip_ph");

      // Subscribers attach to this view's event rather than to the button node, which keeps the
      // node private.
      button.Clicked += () => Clicked.Invoke();

      // Wraps the button in a scaling node in place: it is detached from its current parent, added
      // to the wrapper, and the wrapper is added to that same parent.
      var scalableNode = new ScalableNode(Game, 0.8f, 1f, 1.6666666f, 1.7786666f, 0);
      var buttonParent = (ContainerNode)button.Parent;
      button.RemoveFromParent();
      scalableNode.AddChild(button);
      buttonParent.AddChild(scalableNode);

      // Read once here, so the cap used by SetOnlineFriendsAmount stays fixed for the life of the
      // view.
      var config = LoadConfig<Config>("friends_indicator");
      _maxOnlineFriendsCount = config.friendsMaxNum;
    }

    public bool Hidden
    {
      get => Content.Hidden;
      set => Content.Hidden = value;
    }

    public ContainerNode JoinTooltipPlaceholder { get; }

    public void ShowNewFeatureIndication()
    {
      _amountCount.ToState("visible_new");
    }

    public void ShowNewRequestsIndication()
    {
      _amountCount.ToState("visible_amount");
    }

    public void HideIndication()
    {
      _amountCount.ToState("empty");
    }

    public void SetOnlineFriendsAmount(int onlineFriendsAmount)
    {
      // With friendsMaxNum 99, an input of 0 or -3 gives "default", 5 gives "counter" with text
      // "5", and 99 or 150 gives "max".
      if (onlineFriendsAmount <= 0)
      {
        HideOnlineFriends();
      }
      else if (onlineFriendsAmount >= _maxOnlineFriendsCount)
      {
        ShowMaxOnlineFriends();
      }
      else
      {
        ShowOnlineFriendsCount(onlineFriendsAmount);
      }
    }

    private void HideOnlineFriends()
    {
      _onlineFriendsCounter.ToState("default");
    }

    private void ShowMaxOnlineFriends()
    {
      _onlineFriendsCounter.ToState("max");
    }

    private void ShowOnlineFriendsCount(int onlineFriends)
    {
      // Only this path updates the text, so the "default" and "max" states leave the previous
      // number in the text node.
      _onlineFriendsCounter.ToState("counter");
      _onlineFriendsText.SetText(onlineFriends.ToString());
    }

    private sealed class Config
    {
      // ReSharper disable InconsistentNaming
      public int friendsMaxNum;
      // ReSharper restore InconsistentNaming
    }
  }
}
