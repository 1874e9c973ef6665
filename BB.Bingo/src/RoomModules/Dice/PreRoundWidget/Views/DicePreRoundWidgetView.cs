/*
 * Wraps the pre-round dice widget's scene tree. It resolves child nodes by id once in the
 * constructor and then drives them only through named states and text. Besides the show/hide, dice
 * count and goal calls, it passes itself to its own CountdownBehavior as the ICountdownView.
 * SetExpiration starts that countdown, and the OnStarted, OnUpdated and OnEnded callbacks switch
 * the timer states and write the remaining time. Disposal releases the countdown before the base
 * control.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Dice.PreRoundWidget.Views
{
    internal class DicePreRoundWidgetView : UiControl, IDicePreRoundWidgetView, ICountdownView
    {
        private readonly IControlComponentHolder _badgeState;
        private readonly IControlComponentHolder _timerState;
        private readonly IControlComponentHolder _rotationState;
        private readonly AbstractTextRendererNode _diceText;
        private readonly AbstractTextRendererNode _timerText;
        private readonly CountdownBehavior _countdownBehavior;
        private readonly IControlComponentHolder _goalStates;
        /// <summary>
        /// The empty default delegate means the Invoke in the badge handler never meets a null
        /// event, even when nothing has subscribed.
        /// </summary>
        public event Action Clicked = delegate {  };

        public DicePreRoundWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The same "badge" node is looked up twice: here as the state holder for show/hide,
            // and below as the button whose click is forwarded to Clicked.
            _badgeState = rootNode.FindById<IControlComponentHolder>("badge");
            _timerState = rootNode.FindById<IControlComponentHolder>("timer_states");
            _rotationState = rootNode.FindById<IControlComponentHolder>("rotation_anim");
            rootNode.FindById<ButtonNode>("badge").Clicked += () => Clicked.Invoke();
            // Despite its id, "tf_time" is the node SetDiceCount writes the dice count into. The
            // timer text goes to "tf_timer".
            _diceText = rootNode.FindById<AbstractTextRendererNode>("tf_time");
            _timerText = rootNode.FindById<AbstractTextRendererNode>("tf_timer");
            // The countdown is driven by the frame pulse taken from this widget's own root node.
            _countdownBehavior = new CountdownBehavior(rootNode.GetFramePulse(), this);
            _goalStates = rootNode.FindById<IControlComponentHolder>("goals_cont");
        }

        public void OnStarted()
        {
            _timerState.ToState("timer");
            _rotationState.ToState("show_rotation");
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
            // The remaining time is formatted as a major/minor unit description before being
            // written to the timer text.
            var time = TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan);

            _timerText.SetText(time);
        }

        public void OnEnded()
        {
            _timerState.ToState("expired");
        }

        public void ShowWidget()
        {
            _badgeState.ToState("show");
        }

        public void HideWidget()
        {
            _badgeState.ToState("hide");
        }

        public void SetExpiration(DateTime expirationTime)
        {
           _countdownBehavior.Start(expirationTime);
        }

        public void SetGoalId(int goalId)
        {
            // The state name is built from the id, so goalId 3 selects state "goal3". Each
            // possible id needs a matching state in the "goals_cont" node.
            _goalStates.ToState($"goal{goalId}");
        }

        public void SetDiceCount(int progress)
        {
            _diceText.ChangeText(progress.ToCommaSeparatedString());
        }

        protected override void OnDispose()
        {
            // The countdown is disposed before base disposal tears down the nodes its callbacks
            // write to.
            _countdownBehavior.Dispose();
            base.OnDispose();
        }
    }
}
