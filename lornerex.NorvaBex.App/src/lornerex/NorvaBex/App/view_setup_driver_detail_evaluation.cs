/*
 * Draws the content pane from the filtered messages, and marks every filtered, still-unchecked
 * message as checked in one step. LoadContent rebuilds the summary and the cards. CheckAllAsync
 * asks for a comment, sends one state request, and redraws both panes only when that request
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using SkiaSharp;


namespace lornerex.NorvaBex.App
{
    internal partial class view_setup_driver_detail
    {
        /// <summary>
        /// The summary uses one of three texts: nothing visible gives the no-problems text, any
        /// checked message gives both counts, and otherwise only the unchecked count is shown.
        /// Example: 3 visible messages with 1 checked show 2 and 1. Checked messages are counted
        /// only when showCheckedMessages lets them through.
        /// </summary>
        private void LoadContent()
        {
            view_content.Clear();

            List<Message> visible = ApplyFilters().ToList();
            int uncheckedCount = visible.Count(m => !IsChecked(m));
            int checkedCount = visible.Count - uncheckedCount;

            string summary;
            if (uncheckedCount == 0 && checkedCount == 0)
            {
                summary = lornerex.NorvaBex.App.view_setup_driver_detail.loc_EvaluationNoProblems.GetText();
            }
            else if (checkedCount > 0)
            {
                summary = lornerex.NorvaBex.App.view_setup_driver_detail.loc_EvaluationSummary.GetText(null, new List<bbLocParam> { bbLocParam.Number(uncheckedCount, null), bbLocParam.Number(checkedCount, null) });
            }
            else
            {
                summary = lornerex.NorvaBex.App.view_setup_driver_detail.loc_EvaluationMessages.GetText(null, new List<bbLocParam> { bbLocParam.Number(uncheckedCount, null) });
            }

            // The problem colour is used only while something is unchecked.
            ViewStyles.AddSummary(view_content, summary, uncheckedCount > 0 ? ViewStyles.ColorProblem : (SKColor?)null, false);

            foreach (Message message in visible)
            {
                AddMessageCard(message);
            }

            view_content.Invalidate_Layout();
        }

        /// <summary>
        /// Uses the same filters as the content pane and skips dynamic messages. A null comment
        /// means the dialog was cancelled, and a blank comment is sent as null so that existing
        /// comments are kept.
        /// </summary>
        private async Task CheckAllAsync()
        {
            List<Message> toCheck = ApplyFilters().Where(m => !IsChecked(m) && !m.IsDynamic).ToList();
            if (toCheck.Count == 0)
            {
                await uiDialog_Message.Show(this, lornerex.NorvaBex.App.view_setup_driver_detail.loc_NothingToCheck.GetText(), null);
                return;
            }

            string comment = await uiDialog_CheckMessages.Show(toCheck.Count, null);
            if (comment == null)
            {
                return;
            }

            if (await SetMessageStateMultistateAsync(toCheck, MessageState.REF_Checked, string.IsNullOrWhiteSpace(comment) ? null : comment))
            {
                LoadSidebar();
                LoadContent();
            }
        }
    }
}
