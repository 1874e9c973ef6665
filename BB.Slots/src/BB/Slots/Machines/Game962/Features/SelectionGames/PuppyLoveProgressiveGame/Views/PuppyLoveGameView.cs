/*
 * Drives the top-level scene of the progressive pick game. The constructor looks up the root
 * control, the round container and the collect button once. After that the view only switches
 * visual states and writes texts. ShowRound moves the root and the round container into their
 * round states. ShowFinishPopup fills the popup and moves the round container into an outro state.
 * A click on collect is passed on through CollectButtonClicked, carrying whether the share
 * checkbox is ticked.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Machines.Game962.Features.SelectionGames.PuppyLoveProgressiveGame.Views
{
    internal class PuppyLoveGameView : SlotViewBase, IPuppyLoveGameView
    {
        private readonly IControlComponentHolder _rootControl;

        public PuppyLoveGameView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            _rootControl = root.FindById<IControlComponentHolder>("root_ctrl");

            RoundContainer = root.FindById<ControlNode>("round_container_0_ctrl");

            var collectButton = root.FindById<ButtonNode>("btn_collect_ctrl");
            collectButton.Clicked += OnCollectButtonClicked;
        }

        public ControlNode RoundContainer { get; }
        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check when nobody has
        /// subscribed.
        /// </summary>
        public event Action<bool> CollectButtonClicked = delegate { };

        public void ShowRound(bool isRestore)
        {
            // A restore uses the static states; a fresh show plays the animated ones.
            _rootControl.ToState(isRestore ? "round_0_static" : "round_0");
            RoundContainer.ToState(isRestore ? "play_static" : "play");
        }

        public void ShowFinishPopup(int multiplier, int labelIndex, int prizePool, int totalWin, bool isShareAvailable)
        {
            var popup = Content.FindById("popup");

            var prizePoolControl = popup.FindById<ControlNode>("jackpot_prize_cont");
            // labelIndex picks the state name, so 2 selects label_2. The same control then gets
            // the prize pool text, written with comma separators.
            prizePoolControl.ToStateSafe($"label_{labelIndex}");
            prizePoolControl.ChangeText(prizePool.ToCommaSeparatedString(), "tf_win_cont");

            popup.ChangeText(totalWin.ToCommaSeparatedString(), "tf_awards");

            popup.FindById("multiplier_reward_cont").ChangeText(multiplier.ToString(), "txt_win_amount");

            // The outro state depends on isShareAvailable: share when it is true, collect when it
            // is false.
            RoundContainer.ToState(isShareAvailable ? "outro_win_share" : "outro_win_collect");
        }

        private void OnCollectButtonClicked()
        {
            // The checkbox is looked up again on every click rather than cached. Its checked state
            // becomes the event argument.
            CollectButtonClicked(Content.FindById<CheckBoxNode>("cb_share").IsChecked());
        }
    }
}
