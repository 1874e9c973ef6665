/*
 * Binds the coins widget's scene nodes and animates its balance label. The constructor looks up
 * and verifies the named child nodes. It also builds a reusable long-valued animation whose
 * duration and frame pulse come from the coin button's "anim" state, so the count-up follows that
 * state's timing. When a visit animation exists, IncrementAsync stores a prepared count-up for
 * CollectAnimationAsync to start while the animator plays. Otherwise it starts the count-up
 * alongside the "anim" state. Each built animation is owned by the view until it finishes, and it
 * writes every intermediate value to the label through Amount.
 */
using BB.Assets;
using BB.Features.Communication.StaticData;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Decorations.Common;
using BB.Features.TopPanel.Widgets.Decorations.Common.Views;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.TypeExtensions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;
using BB.Features.VisitAnimator;

namespace BB.Features.TopPanel.Widgets.Coins.Views
{
  public class CoinsWidgetView : UiControl, ICoinsWidgetView, IWidgetDecorationComponentHolder
  {
    private readonly ControlNode _coinsPanel;
    private readonly AbstractButtonNode _coins;
    private readonly BitmapTextNode _result;
    private readonly ControlNode _moreText;
    private readonly ContainerNode _icon;
    private readonly BitmapTextNode _more;
    private readonly AnimationBuilder<long> _builder;
    /// <summary>
    /// Holds the count-up that IncrementAsync prepared for CollectAnimationAsync; it is null when
    /// nothing is pending.
    /// </summary>
    private Animation<long> _incrementAmountAnimation;


    public CoinsWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager,
      Func<ContainerNode, IWidgetDecorationViewComponent> widgetDecorationViewComponentFunc) : base(rootNode,
      contentManager)
    {
      _coinsPanel = _rootNode.FindByIdAndVerify<ControlNode>("coins_panel");
      _coins = _coinsPanel.FindByIdAndVerify<AbstractButtonNode>("coins");
      _result = _coins.FindByIdAndVerify<BitmapTextNode>("result");
      _moreText = _coins.FindByIdAndVerify<ControlNode>("more_text");
      // The sound node is only verified to exist, not stored.
      _coins.FindByIdAndVerify<SoundNode>("mc_sfxButtonSound");
      _icon = _coins.FindByIdAndVerify<ContainerNode>("icon");
      _more = _moreText.FindByIdAndVerify<BitmapTextNode>("more");

      // The "anim" state is verified non-null; the duration of its enter action becomes the
      // count-up length.
      var state = _coins.StateMachine.FindStateById("anim").VerifyElementNotNull("anim");
      var duration = state.EnterAction.DurationInMilliseconds;
      IFramePulse framePulse = state.FramePulse;
      _builder = new AnimationBuilder<long>()
        .FramePulse(framePulse)
        .Duration(duration)
        .Easing(Tweens.LinearWithRounding);

      WidgetDecorationComponent = widgetDecorationViewComponentFunc(_rootNode);
      _coins.Clicked += () => Clicked();
    }


    public IWidgetDecorationViewComponent WidgetDecorationComponent { get; }
    /// <summary>
    /// Starts with an empty delegate, so raising it with no subscribers doesn't throw.
    /// </summary>
    public event Action Clicked = delegate { };

    public AbstractNode CoinView => _coins;

    /// <summary>
    /// Write-only, so the view doesn't keep the balance it displays.
    /// </summary>
    public long Amount
    {
      set => _result.SetText(value.ToCommaSeparatedString());
    }

    public bool MoreInVisible
    {
      set
      {
        // True moves "more_text" to the "show_text" state, and false moves it back to "default".
        StateUtils.ToState(_moreText, value ? "show_text" : "default");
      }
    }

    public TimeSpan MoreIn
    {
      // Formats the time span as a countdown and places it in the localized "more" text.
      set => _more.Localize(18, TimeFormatter.ToCountdown(value));
    }


    public Task MoveInAsync()
    {
      return StateUtils.ToStateAsync(_coinsPanel, "move_down");
    }


    public void MoveOut()
    {
      StateUtils.ToState(_coinsPanel, "move_up");
    }

    public Task CollectAnimationAsync()
    {
      // Starts the pending count-up only if IncrementAsync prepared one, otherwise only the glow
      // state runs; the task completes when both are done.
      Task amountTask = _incrementAmountAnimation != null ? _incrementAmountAnimation.StartAsync() : Task.CompletedTask;
      return Task.WhenAll(_coins.ToStateAsync("anim_glow"), amountTask);
    }

    public Vector2D GetRelativeCollectPosition(AbstractNode node)
    {
      return _icon.CalculateRelativePosition(node);
    }

    public async Task IncrementAsync(long initial, long amount, IVisitAnimator<ICoinsWidgetView> animator)
    {
      if (animator.HasAnimation)
      {
        // The coin button stays disabled while the animator plays and is re-enabled afterwards.
        _coins.Disabled = true;
        _incrementAmountAnimation = GetIncrementBalanceAnimation(initial, amount);
        // Clearing the field on finish keeps a later CollectAnimationAsync from starting a
        // finished animation again.
        _incrementAmountAnimation.Finished += () => _incrementAmountAnimation = null;
        await animator.PlayAsync(this);
        _coins.Disabled = false;
        // Sets the final total in case the count-up never ran, e.g. initial 300 and amount 200
        // give 500.
        Amount = initial + amount;
      }
      else
      {
        // With no visit animation, the count-up runs at once alongside the "anim" state whose
        // duration it was built with.
        GetIncrementBalanceAnimation(initial, amount).Start();
        await _coins.ToStateAsync("anim");
      }
    }

    private Animation<long> GetIncrementBalanceAnimation(long initial, long amount)
    {
      var animation = _builder.Build(initial, amount);
      // The view owns the animation until Finished releases it.
      AddOwnership(animation);
      animation.Updated   += v => Amount = v;
      animation.Finished  += () => RemoveOwnership(animation);

      return animation;
    }
  }
}
