/*
 * Wraps the help-friends button's scene nodes. The constructor looks up by id the button, its show
 * state holder, the counter's state holder, a flag indicator and the counter text, failing through
 * FindByIdAndVerify if any is missing, and then subscribes to the button click. Clicks are passed
 * on through HelpFriendButtonClicked. The other public methods only switch node states or text.
 * Dispose detaches the click handler that the constructor attached.
 */
using System;
using BB.Features.Chef.Common.Indicators;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.Bsn
{
  internal class ChefHelpFriendsButtonComponent : IChefHelpFriendsButtonComponent, IDisposable
  {
    private readonly AbstractButtonNode _helpFriendsButton;
    private readonly IControlComponentHolder _helpFriendsButtonStates;
    private readonly IControlComponentHolder _helpFriendsButtonCounterStates;
    private readonly FlagIndicator _helpFriendsButtonCounterFlag;
    private readonly AbstractTextRendererNode _helpFriendsButtonCounterText;

    /// <summary>
    /// Starts with an empty delegate, so it can be raised without a null check even when nobody has
    /// subscribed.
    /// </summary>
    public event Action HelpFriendButtonClicked = () => { };

    public ChefHelpFriendsButtonComponent(ContainerNode rootNode)
    {
      _helpFriendsButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("help_friends_btn");
      _helpFriendsButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_help_states");
      _helpFriendsButtonCounterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("counter_help_friends");
      // Uses the same counter_help_friends id as _helpFriendsButtonCounterStates, so both
      // SetVisible here and HideCounter act on that one node.
      _helpFriendsButtonCounterFlag = new FlagIndicator(rootNode, "counter_help_friends", "available", "not_available");
      _helpFriendsButtonCounterText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_counter_helps");

      _helpFriendsButton.Clicked += OnHelpFriendsButtonClicked;
    }

    public void ShowHelpFriendsButton()
    {
      _helpFriendsButtonStates.ToState("show");
    }

    /// <summary>
    /// Only switches the counter flag. The count text is set separately through
    /// SetHelpFriendsCount.
    /// </summary>
    public void ToggleHelpFriendsButtonCounterAvailability(bool isAvailable)
    {
      _helpFriendsButtonCounterFlag.SetVisible(isAvailable);
    }

    public void SetHelpFriendsCount(int count)
    {
      _helpFriendsButtonCounterText.SetText(count.ToString());
    }

    public void HideCounter()
    {
      _helpFriendsButtonCounterStates.ToState("empty");
    }

    public void Dispose()
    {
      _helpFriendsButton.Clicked -= OnHelpFriendsButtonClicked;
    }

    private void OnHelpFriendsButtonClicked()
    {
      HelpFriendButtonClicked();
    }
  }
}
