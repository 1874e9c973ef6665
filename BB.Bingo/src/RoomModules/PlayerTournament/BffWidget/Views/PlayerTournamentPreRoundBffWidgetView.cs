/*
 * Drives a player-tournament pre-round badge made of scene nodes. The constructor looks up state
 * holders and text nodes by id, and the public methods switch states to show the rank, a
 * collect-more amount or the widget's visibility. The countdown is run by a CountdownBehavior on
 * the game frame pulse, which calls back into the explicit ICountdownView methods to start, update
 * and expire the timer display. Clicking the badge button raises Clicked.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Nodes;

namespace BB.Bingo.RoomModules.PlayerTournament.BffWidget.Views
{
    internal class PlayerTournamentPreRoundBffWidgetView : UiControl, IPlayerTournamentPreRoundBffWidgetView, ICountdownView
    {
        private readonly IControlComponentHolder _badgeControl;
        private readonly IControlComponentHolder _widgetControl;
        private readonly IControlComponentHolder _rotationControl;
        private readonly IControlComponentHolder _timerControl;

        private readonly AbstractTextRendererNode _rankText;
        private readonly AbstractTextRendererNode _collectMoreText;
        private readonly AbstractTextRendererNode _timerText;

        private readonly CountdownBehavior _countdownBehavior;

        public PlayerTournamentPreRoundBffWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The "badge" id is looked up twice: once as a state holder here and once as a
            // ButtonNode for clicks.
            _badgeControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("badge");
            _widgetControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("widget_states");

            _rotationControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("rotation_anim");
            _timerControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer_states");

            _rankText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("rank_txt");
            _collectMoreText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("collect_more_txt");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer");

            // The behavior reports back to this view through ICountdownView and is disposed in
            // OnDispose.
            _countdownBehavior = new CountdownBehavior(Game.FramePulse, this);

            var badgeButton = rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("badge");
            // The lambda reads the Clicked field when it runs, so handlers added after
            // construction are still invoked.
            badgeButton.Clicked += () => Clicked();
        }

        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does not throw a null
        /// reference.
        /// </summary>
        public event Action Clicked = () => { };

        public void SetRank(int rank)
        {
            // Ranks 1 to 3 use dedicated states: for example, rank 2 selects "rank_2". Any other
            // value, such as 12, 0 or a negative number, selects "rank_txt" and writes the number
            // into the rank text.
            if (rank >= 1 && rank <= 3)
            {
                _widgetControl.ToState($"rank_{rank}");
                return;
            }

            _widgetControl.ToState("rank_txt");
            _rankText.SetText(rank.ToCommaSeparatedString());
        }

        public void SetCollectMore(int amount)
        {
            // This shares _widgetControl with SetRank, so it replaces whichever rank state is
            // showing.
            _widgetControl.ToState("collect_more");
            _collectMoreText.SetText(amount.ToCommaSeparatedString());
        }

        public void SetExpireTime(DateTime expireTime)
        {
            // The timer display changes only through the ICountdownView callbacks this starts.
            _countdownBehavior.Start(expireTime);
        }

        public void ShowWidget()
        {
            _badgeControl.ToState("show");
        }

        public void HideWidget()
        {
            _badgeControl.ToState("hide");
        }

        void ICountdownView.OnStarted()
        {
            // On start, the rotation animation is shown and the timer state holder switches to
            // "timer".
            _rotationControl.ToState("show_rotation");
            _timerControl.ToState("timer");
        }

        void ICountdownView.OnUpdated(TimeSpan timeSpan)
        {
            string timeLeftStr = TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan);
            _timerText.SetText(timeLeftStr);
        }

        void ICountdownView.OnEnded()
        {
            // Only the timer state changes to "expired". The rotation state is left as OnStarted
            // set it.
            _timerControl.ToState("expired");
        }

        protected override void OnDispose()
        {
            _countdownBehavior.Dispose();
            base.OnDispose();
        }
    }
}
