/*
 * Binds the gold-plus completion scene resource named in the attribute. InitializeComponents finds
 * the date and badge control nodes and their text nodes. Each block is then toggled by sending
 * "show" or "hide" to its node's state machine, while the formatted date or count is written into
 * its text node.
 */
using System;
using BB.Assets;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using PackageAttributes;
using BB.MonosyneExt;
using Monosyne.Content;

namespace BB.Features.Inventory.CollectionItems.Views
{
    [SceneResource("builtin/features/inventory/inventory", "gold_plus_data.object")]
    public class RewardsCompletionView : UiControl, IRewardsCompletionView
    {
        /// <summary>
        /// These fields stay null until InitializeComponents runs, and the public methods depend on
        /// them.
        /// </summary>
        private ControlNode _text_date;
        private ControlNode _gold_plus_completed;
        private BitmapTextNode _text_date_text_date;
        private BitmapTextNode _txt_num;

        public RewardsCompletionView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// The block is switched to show before the text is written; the date is formatted with
        /// ToShortMonthOrdinalDayYear.
        /// </summary>
        public void ShowDate(DateTime date)
        {
            Text_date_Show();
            _text_date_text_date.SetText(date.ToShortMonthOrdinalDayYear());
        }

        public void HideDate()
        {
            Text_date_Hide();
        }

        /// <summary>
        /// The count is written with ToCommaSeparatedString after the badge is shown.
        /// </summary>
        public void ShowBadge(int times)
        {
            Gold_plus_completed_Show();
            _txt_num.SetText(times.ToCommaSeparatedString());
        }

        public void HideBadge()
        {
            Gold_plus_completed_Hide();
        }

        #region STATES

        private void Text_date_Hide()
        {
            _text_date.StateMachine.SendEvent("hide");
        }

        /// <summary>
        /// Awaitable form of the same state change, going through the base SendEventAsync instead
        /// of calling the state machine directly.
        /// </summary>
        private System.Threading.Tasks.Task Text_date_Hide_Async()
        {
            return SendEventAsync(_text_date, "hide");
        }

        private void Text_date_Show()
        {
            _text_date.StateMachine.SendEvent("show");
        }

        private System.Threading.Tasks.Task Text_date_Show_Async()
        {
            return SendEventAsync(_text_date, "show");
        }

        private void Gold_plus_completed_Hide()
        {
            _gold_plus_completed.StateMachine.SendEvent("hide");
        }

        private System.Threading.Tasks.Task Gold_plus_completed_Hide_Async()
        {
            return SendEventAsync(_gold_plus_completed, "hide");
        }

        private void Gold_plus_completed_Show()
        {
            _gold_plus_completed.StateMachine.SendEvent("show");
        }

        private System.Threading.Tasks.Task Gold_plus_completed_Show_Async()
        {
            return SendEventAsync(_gold_plus_completed, "show");
        }

        #endregion STATES

        protected override void InitializeComponents()
        {
            _text_date = _rootNode.FindById<ControlNode>("text_date");
            _gold_plus_completed = _rootNode.FindById<ControlNode>("gold_plus_completed");
            // The text nodes are looked up inside their own control node, not from the root, so
            // this "text_date" lookup resolves within the date control.
            _text_date_text_date = _text_date.FindById<BitmapTextNode>("text_date");
            _txt_num = _gold_plus_completed.FindById<BitmapTextNode>("txt_num");
            // The base call comes after the fields are assigned.
            base.InitializeComponents();
        }
    }
}
