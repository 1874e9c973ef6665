/*
 * Binds the dice meta pre-round badge widget to its scene nodes. It shows or hides the badge
 * through state changes on a control component. It displays a dice count and runs a countdown to
 * an expiration time. The view implements ICountdownView itself, so the CountdownBehavior it
 * creates calls back into OnStarted, OnUpdated and OnEnded to switch the timer states and text.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using NodeUtils = BB.MonosyneExt.Utils.NodeUtils;

namespace BB.Bingo.RoomModules.DiceMeta.BffWidget.Views
{
    internal class DiceMetaPreRoundWidgetView : UiControl, IDiceMetaPreRoundWidgetView, ICountdownView
    {
        private readonly IControlComponentHolder _badgeControl;
        private readonly IControlComponentHolder _timerControl;
        private readonly IControlComponentHolder _rotationControl;
        private readonly AbstractTextRendererNode _diceText;
        private readonly AbstractTextRendererNode _timerText;
        private readonly CountdownBehavior _countdownBehavior;

        public DiceMetaPreRoundWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _badgeControl = rootNode.FindById<IControlComponentHolder>("badge");
            _timerControl = rootNode.FindById<IControlComponentHolder>("timer_states");
            _rotationControl = rootNode.FindById<IControlComponentHolder>("rotation_anim");
            // The "badge" node is looked up twice, once as the state holder and once as the button
            // that raises Clicked.
            rootNode.FindById<ButtonNode>("badge").Clicked += () => Clicked();
            // The dice count is written into the node with id "tf_time"; the timer text uses
            // "tf_timer".
            _diceText = rootNode.FindById<AbstractTextRendererNode>("tf_time");
            _timerText = rootNode.FindById<AbstractTextRendererNode>("tf_timer");
            // The behaviour is driven by the root node's frame pulse and reports back to this view
            // through the ICountdownView methods below.
            _countdownBehavior =
                new CountdownBehavior(rootNode.GetFramePulse(), this, 1000f, 1000f);
        }

        /// <summary>
        /// Initialising the event with an empty handler lets the button lambda invoke Clicked
        /// without a null check, even when nobody has subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public void ShowWidget()
        {
            _badgeControl.ToState("show");
        }

        public void HideWidget()
        {
            _badgeControl.ToState("hide");
        }

        /// <summary>
        /// Starting the countdown triggers the callbacks in the ICountdownView region, which switch
        /// the "timer_states" holder.
        /// </summary>
        public void SetExpiration(DateTime expirationTime) => _countdownBehavior.Start(expirationTime);

        public void SetDiceCount(int progress)
        {
            NodeUtils.ChangeText(_diceText, $"{progress.ToCommaSeparatedString()}");
        }

        #region ICountdownView

        public void OnStarted()
        {
            _timerControl.ToState("timer");
            _rotationControl.ToState("show_rotation");
        }

        /// <summary>
        /// Called repeatedly as the countdown advances; each remaining time span is formatted into
        /// a major and minor unit description.
        /// </summary>
        public void OnUpdated(TimeSpan timeSpan)
        {
            var remainingTime = TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan);
            _timerText.SetText(remainingTime);
        }

        /// <summary>
        /// Switches the timer to its "expired" state; the rotation state set in OnStarted is left
        /// as it is.
        /// </summary>
        public void OnEnded()
        {
            _timerControl.ToState("expired");
        }

        #endregion

        protected override void OnDispose()
        {
            // The countdown is disposed before the base view, so it stops calling back into nodes
            // that are about to be torn down.
            _countdownBehavior.Dispose();
            base.OnDispose();
        }
    }
}
