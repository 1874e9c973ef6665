/*
 * Extends the base meter view with animated show and hide, click forwarding, promo timer states,
 * and target hit animations with an optional multiplier label. Hiding runs a drain of both
 * progress bars to zero alongside the root's hide state. The drain lasts as long as the hide
 * state's enter action, and the action is kept so that a later show can end it before applying new
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
  internal class DaubOMeterProgressRoundView : DaubOMeterProgressBaseView, IDaubOMeterProgressRoundView, IPromoTimerView
  {
    /// <summary>
    /// Starts with an empty handler, so the button forwarder can invoke it without a null check.
    /// </summary>
    public event Action Clicked = () => { };
    private readonly AbstractButtonNode _daubOMeterBtn;

    private readonly IControlComponentHolder _promoStates;
    private readonly IControlComponentHolder _promoTimerStates;
    private readonly IControlComponentHolder _reachSoundStates;
    private readonly IControlComponentHolder _regularModeStates;
    private readonly IControlComponentHolder _hiddenModeStates;
    private readonly IControlComponentHolder _targetMultiplierViewStates;
    
    private readonly ControlNode _target;
    private readonly ControlNode _targetSuper;
  
    private readonly AbstractTextRendererNode _timerTxt;
    private readonly AbstractTextRendererNode _multiplierTextNode;
    /// <summary>
    /// Read once in the constructor from the root's hide state, so the bar drain and the hide
    /// transition last the same time.
    /// </summary>
    private readonly Single                  _hideAnimationDurationMs;
    
    /// <summary>
    /// True only while a drain action exists and has not finished.
    /// </summary>
    private Boolean IsHideProgressAnimationActivated => _hideProgressAction != null && !_hideProgressAction.IsDone;
    private AbstractIntervalAction _hideProgressAction;
    
    public DaubOMeterProgressRoundView(ContainerNode rootNode, 
      IHierarchicContentManager contentManager,
      IFeatureModsSoundPlayerProvider modsSoundPlayerProvider) : base(rootNode, contentManager, modsSoundPlayerProvider)
    {
      _daubOMeterBtn           = _rootNode.FindById<AbstractButtonNode>("daub_o_meter_btn");
      
      _target                  = _rootNode.FindById<ControlNode>("target");
      _targetSuper             = _rootNode.FindById<ControlNode>("target_super");
      _promoStates             = _rootNode.FindById<IControlComponentHolder>("promo");
      _promoTimerStates        = _rootNode.FindById<IControlComponentHolder>("promo_timer");
      _reachSoundStates        = _target.FindById<IControlComponentHolder>("reach_sound");
      _regularModeStates       = _targetSuper.FindById<IControlComponentHolder>("regular_mode");
      _hiddenModeStates        = _targetSuper.FindById<IControlComponentHolder>("hidden_mode");
      _targetMultiplierViewStates   = _rootNode.FindById<IControlComponentHolder>("multiplier_animation");
      _multiplierTextNode           = _rootNode.FindById<AbstractTextRendererNode>("multiplier");

      _timerTxt                = _rootNode.FindById<AbstractTextRendererNode>("timer_txt");

      _daubOMeterBtn.Clicked += () => Clicked();
      _reachSoundStates.ToState("off");
      
      // Throws if the root state machine has no hide state, since the lookup result is
      // dereferenced directly.
      _hideAnimationDurationMs = DaubOMeterRoot.StateMachine.FindStateById("hide").EnterAction.DurationInMilliseconds;
    }

    /// <summary>
    /// A running drain would keep moving both bars toward zero after SetProgress, so it is ended
    /// first. The button and reward animation switch only after the show transition completes.
    /// </summary>
    public async Task ShowAnimatedAsync(Int32 progress)
    {
      if (IsHideProgressAnimationActivated)
      {
        _hideProgressAction.End();
      }
      
      SetProgress(progress);
      await DaubOMeterRoot.ToStateAsync("show");
      Daub_o_meter_btn_Up1();
      StartRewardsAnimation();
    }

    /// <summary>
    /// The rewards animation stops and the button changes before hiding starts. The returned task
    /// finishes when both the drain and the hide state are done.
    /// </summary>
    public Task HideAnimatedAsync()
    {
      StopRewardsAnimation();
      Daub_o_meter_btn_Up2();
    
      return Task.WhenAll
      (
        HideProgressAnimatedAsync(),
        DaubOMeterRoot.ToStateAsync("hide")
      );
    }

    public Task PlayTargetAnimationAsync(Int32 multiplier)
    {
      var targetAnimTask = _target.ToStateAsync("play");
      return PlayTargetAnimationIntegralAsync(targetAnimTask, multiplier);
    }

    /// <summary>
    /// minimized chooses the hidden_mode branch instead of regular_mode. Only the _targetSuper
    /// transition is awaited; the inner play transition's task is not included.
    /// </summary>
    public Task PlaySuperSymbolTargetAnimationAsync(Int32 multiplier, Boolean minimized = false)
    {
      Task targetAnimTask;
      
      if (minimized)
      {
        targetAnimTask = _targetSuper.ToStateAsync("hidden_mode");
        _hiddenModeStates.ToStateAsync("play");
      }
      else
      {
        targetAnimTask = _targetSuper.ToStateAsync("regular_mode");
        _regularModeStates.ToStateAsync("play");
      }

      return PlayTargetAnimationIntegralAsync(targetAnimTask, multiplier);
    }

    public void PromoStarted()
    {
      _promoStates.ToState("on");
    }

    public void SetPromoTimerText(String text)
    {
      _timerTxt.SetText(text);
    }

    public void PromoExpired()
    {
      _promoTimerStates.ToState("end");
    }

    private void Daub_o_meter_btn_Up1()
    {
      _daubOMeterBtn.ToState("up_1");
    }

    private void Daub_o_meter_btn_Up2()
    {
      _daubOMeterBtn.ToState("up_2");
    }

    /// <summary>
    /// Resetting to default first lets the play state run again from its start on repeated calls.
    /// </summary>
    private Task PlayMultiplierAnimationAsync(Int32 multiplier)
    {
      _multiplierTextNode.SetText(multiplier.ToString());
      _targetMultiplierViewStates.ToState("default");
      return _targetMultiplierViewStates.ToStateAsync("play");
    }

    /// <summary>
    /// Replaces any earlier drain action, so IsHideProgressAnimationActivated tracks only the
    /// latest one.
    /// </summary>
    private Task HideProgressAnimatedAsync()
    {
      _hideProgressAction = new ParallelInterval
      (
        new AnimateProgressBarValueAction(ProgressBar, 0f, _hideAnimationDurationMs),
        new AnimateProgressBarValueAction(ProgressMarker.ProgressBar, 0f, _hideAnimationDurationMs)
      );

      return _hideProgressAction.StartActionAsync(FramePulse);
    }

    /// <summary>
    /// The multiplier animation is added only for values above 1. For example, multiplier 3 shows
    /// "3" and waits for both animations, while 1 waits for the target animation alone.
    /// </summary>
    private Task PlayTargetAnimationIntegralAsync(Task targetAnimation, Int32 multiplier)
    {
      var actions = new List<Task> {targetAnimation};

      if (multiplier > 1)
      {
        actions.Add(PlayMultiplierAnimationAsync(multiplier));
      }

      return Task.WhenAll(actions);
    }  
  }
}
