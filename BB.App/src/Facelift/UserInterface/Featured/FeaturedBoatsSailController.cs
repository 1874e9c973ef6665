/*
 * Keeps the featured boats moving with the scrolling islands. Each scroll delta moves the boats
 * control, and the control is sent back toward its initial position when it drifts too far or ends
 * up outside the viewport. On start the control is placed off screen and then chases its initial
 * position. Both scroll subscriptions are removed on stop.
 */
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Featured.Views;
using BB.App.Facelift.World;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Featured
{
  internal class FeaturedBoatsSailController : ControllerBase
  {
    private readonly IFeaturedBoatsControl _control;
    private readonly IUserInterfaceLayoutManager _layoutManager;
    private readonly WorldEventAggregator _worldEventAggregator;

    public FeaturedBoatsSailController(
      IFeaturedBoatsControl control,
      IUserInterfaceLayoutManager layoutManager,
      WorldEventAggregator worldEventAggregator
    )
    {
      _control = control;
      _worldEventAggregator = worldEventAggregator;
      _layoutManager = layoutManager;
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
    }

    protected override void OnStart()
    {
      _control.SetOffscreenPosition();
      _control.ChaseInitialPosition();
      _worldEventAggregator.IslandsScrollOffsetChanged.Subscribe(OnScrollOffsetChanged);
      _worldEventAggregator.IslandsScrollFinished.Subscribe(OnScrollFinished);
    }

    protected override void OnStop()
    {
      _worldEventAggregator.IslandsScrollFinished.Unsubscribe(OnScrollFinished);
      _worldEventAggregator.IslandsScrollOffsetChanged.Unsubscribe(OnScrollOffsetChanged);
    }

    protected override void OnDispose()
    {
    }

    private void OnScrollFinished(float offset)
    {
      if (!_layoutManager.IsInViewport(_control.HorizontalPosition, _control.BoatsWidth))
      {
        _control.ChaseInitialPosition();
      }
    }

    private void OnScrollOffsetChanged(float delta)
    {
      _control.HorizontalPosition += delta;
      // The threshold is one main boat width left of the start. With InitialPosition 100 and
      // MainBoatWidth 40, a position of 70 moved by -15 reaches 55, which is below 60, so the
      // boats chase back.
      if (_control.HorizontalPosition < _control.InitialPosition - _control.MainBoatWidth)
      {
        _control.ChaseInitialPosition();
      }
    }
  }
}
