/*
 * Displays the friend-joined slideout. Setup fills in the name and avatar, and SetDisplayTime sets
 * how long it stays. ShowAsync plays the show state, waits that long, and returns a task that
 * completes after the hide state has played. Escape, a touch or wheel outside the view, or
 * cancelling the token passed to ShowAsync closes it early through the same Complete path, which
 * runs its body only once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.UI;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Bingo.RoomModules.NfcPlayingFriends.Views
{
  public class NfcJoinFriendNotificationView : UiControl, INfcJoinFriendNotificationView
  {
    private readonly IControlComponentHolder _notificationStates;
    private readonly AbstractTextRendererNode _userName;
    private readonly IUserAvatarView _userAvatarView;
    private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
    private readonly ContainerNode _avatarPlaceholder;
    private readonly InputManager _inputManager;
    
    /// <summary>
    /// Completed by Complete once the hide state finishes; this is the task ShowAsync returns.
    /// </summary>
    private readonly TaskCompletionSource<Unit> _completionSource;
    /// <summary>
    /// Cancelled by Complete to end the display-time wait early.
    /// </summary>
    private readonly CancellationTokenSource _closeTokenSource;
    private CancellationToken _stopToken;
    private CancellationTokenRegistration _tokenRegistration;
    /// <summary>
    /// Guards Complete so that unsubscribing, cancelling and hiding happen only once, whichever
    /// close path comes first.
    /// </summary>
    private bool _hidden;
    private TimeSpan _displayTime;
    

    public NfcJoinFriendNotificationView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory userAvatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory, InputManager inputManager)
    : base(rootNode, contentManager)
    {
      _completionSource = new TaskCompletionSource<Unit>();
      _closeTokenSource = new CancellationTokenSource();
      _notificationStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("progress");
      _userName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("friend_joined_txt");
      _avatarPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
      // The avatar view is sized from the placeholder's bounds and held by it. OnDispose removes
      // and disposes it.
      _userAvatarView = userAvatarViewFactory.Create(_avatarPlaceholder.BoundingRect.Size());
      _avatarPlaceholder.AddChild(_userAvatarView);
      _avatarViewModelFactory = avatarViewModelFactory;
      _inputManager = inputManager;
    }

    public void SetDisplayTime(TimeSpan duration)
    {
      _displayTime = duration;
    }
    
    public Task ShowAsync(CancellationToken token)
    {
      _stopToken = token;
      _inputManager.PropagatingEvent += OnPropagatingEvent;
      Show();
      // Registered after Show starts. If the token is already cancelled, Register runs the
      // callback at once and the view closes.
      _tokenRegistration = _stopToken.Register(() =>
      {
        Complete();
      });
      return _completionSource.Task;
    }

    public void Setup(string name, UserAvatarModel avatar, int frameId)
    {
      _userName.SetTextInToBounds(name);
      _userAvatarView.ViewModel = _avatarViewModelFactory.Create(avatar, frameId);
    }
    
    private async void Show()
    {
      await _notificationStates.ToStateAsync("show");

      // If cancellation happens during the show state, closing is left to the token registration.
      if (_stopToken.IsCancellationRequested)
        return;

      var closeToken = CancellationTokenSource
        .CreateLinkedTokenSource(_closeTokenSource.Token, _stopToken)
        .Token;
      // Example: a display time of 4.5 s waits 4500 ms. The int cast drops fractions of a
      // millisecond.
      await MonosyneTimer.WaitSafeAsync((float)(int)_displayTime.TotalMilliseconds, Content.GetFramePulse(), closeToken);

      // Completes only on timeout. An early close has already run Complete or is handled by the
      // registration.
      if (!closeToken.IsCancellationRequested)
      {
        Complete();
      }
    }

    protected virtual async void Complete()
    {
      if (!_hidden)
      {
        _inputManager.PropagatingEvent -= OnPropagatingEvent;
        _hidden = true;
        _closeTokenSource.Cancel();
        // The task completes only after the hide state has played, so callers awaiting ShowAsync
        // see the view fully hidden.
        await _notificationStates.ToStateAsync("hide");
        _completionSource.TrySetResult(Unit.Nothing);
      }
    }
    
    protected override void OnDispose()
    {
      _inputManager.PropagatingEvent -= OnPropagatingEvent;
      _avatarPlaceholder.RemoveChild(_userAvatarView, ComponentRemoveMode.Dispose);
      _tokenRegistration.DisposeIfNotNull();
      _closeTokenSource.DisposeIfNotNull();
      base.OnDispose();
    }
    
    private void OnPropagatingEvent(Event @event)
    {
      // Escape is consumed and closes the view.
      if (@event is KeyEvent keyEvent && keyEvent.KeyCode == Keys.Escape)
      {
        @event.Accept();
        Complete();
        return;
      }

      if (@event is AbstractPointerEvent pointerEvent)
      {
        var inPoint = Content.IsInPoint(pointerEvent.Touch.Location, Content.BoundingRect);
        // A touch or wheel event outside the view closes it. Any pointer event inside is consumed
        // without closing, and other pointer events outside pass through.
        var isHighFrequencyPointerEvent = pointerEvent is TouchEvent || pointerEvent is WheelEvent;
        if (isHighFrequencyPointerEvent && !inPoint)
        {
          @event.Accept();
          Complete();
        }
        else if (inPoint)
        {
          @event.Accept();
        }
      }
    }
  }
}
