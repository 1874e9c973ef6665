/*
 * Shows a modal wait dialog in one of two modes: it either follows a Task until it completes, or
 * mirrors messages read from a bbAppProgress_ths source. Animate drives both modes on each frame.
 * It drains the progress reader and swaps the spinner for a percentage bar on the first Progress
 * message. In task mode it copies the optional state text and closes the dialog once the task is
 * done and at least half a second has passed. The static Show overloads build the dialog, and for
 * tasks they rethrow the task's failure or cancellation after the dialog closes.
 */
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using SkiaSharp;
using System;
using System.Threading.Tasks;

namespace lornerex.App.UI
{
	[dataComponent("Dialog_Wait", "")]
	public class uiDialog_Wait : uiDialog_Window
	{
		static readonly bbLoc LOC_Caption = new bbLoc("lornerex.App.UI.uiDialog_Wait.caption", "Čekejte...", bbLocalizationPriority.Framework, "čekací dialog - výchozí titulek");
		static readonly bbLoc LOC_Working = new bbLoc("lornerex.App.UI.uiDialog_Wait.working", "Probíhá zpracování...", bbLocalizationPriority.Framework, "čekací dialog - výchozí stavový text");
		static readonly bbLoc LOC_Cancel = new bbLoc("lornerex.App.UI.uiDialog_Wait.cancel", "Zrušit", bbLocalizationPriority.Framework, "čekací dialog - tlačítko zrušení operace");

		uiText txtStatus;
		uiSpinner spinner;
		uiWaitBar bar;
		uiText txtPercent;
		uiObject barRow;

		/// <summary>
		/// Only the task constructor sets eTask, eWaitResult and minTimeout, and only the progress
		/// constructor sets progress and progressReader, so the two branches in Animate never both
		/// run for one dialog.
		/// </summary>
		Task eTask;
		uiWaitState_ths eWaitResult;
		DateTime minTimeout;

		bbAppProgress_ths progress;
		bbAppLogReader progressReader;


		void BuildLayout(string caption, bool canCancel)
		{
			Setup.Caption(caption ?? LOC_Caption);
			HeaderControl.Setup.ColorBackground(Theme.Color_DialogCaptionWait);

			spinner = Content.Add<uiSpinner>(s => s.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height("1.5h").Margin("0 0 0 0.5x"));

			txtStatus = Content.Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Text(LOC_Working).Margin("0 0 0 0.5x"));

			barRow = Content.Add<uiObject>(row =>
			{
				row.Setup.Layout_Dock_Top(uiAlign.Stretch).Width("20x").Height_Content().Margin("0 0 0 0.5x").Hide();
				txtPercent = row.Add<uiText>(t => t.Setup.Layout_Dock_Right(uiAlign.Center).Width_Content().Height_Content().Text("0 %").FontSize("0.85f").ColorForeground(Style.Theme.Color_Hint).Margin("0.5h 0 0 0"));

				bar = row.Add<uiWaitBar>(b => b.Setup.Layout_Dock_Fill().Height("0.5h").Margin("0 0.35h 0 0.35h"));
			});

			// AddButton also makes the new button the AcceptButton, which is why AcceptButton is
			// cleared below; without that, Enter would click Cancel.
			if (canCancel)
			{
				var btn = AddButton(LOC_Cancel, null, _ => OnCancelRequest());
				CancelButton = btn;
			}

			// Enter tento dialog nezavírá; Esc jej zavře jen přes tlačítko zrušení, pokud existuje.
			AcceptButton = null;
			CloseOnEscape = false;
		}

		/// <summary>
		/// Kept across frames, so the status text changes only when a later batch brings a message
		/// that has text.
		/// </summary>
		string lastProgressMessage = "";

		uiDialog_Wait(Task taskToAwait, string caption, uiWaitState_ths state, bool canCancel, string classes = null, uiStyle style = null) : base(classes, style)
		{
			eTask = taskToAwait;
			eWaitResult = state;
			// Earliest moment the dialog may close: a task that finishes after 0.1 s still keeps
			// the dialog up until 0.5 s after construction, and the first Animate after that
			// closes it.
			minTimeout = DateTime.UtcNow.AddSeconds(0.5);

			BuildLayout(caption, canCancel);

			// Shows the initial state text right away instead of waiting for the first Animate.
			if (eWaitResult != null && !string.IsNullOrEmpty(eWaitResult.State)) txtStatus.Text = eWaitResult.State;

			Style.Apply<uiDialog_Wait>(this, classes);
		}

		uiDialog_Wait(bbAppProgress_ths progress, string caption, bool canCancel, string classes = null, uiStyle style = null) : base(classes, style)
		{
			this.progress = progress;
			progressReader = new bbAppLogReader("uiDialog_Wait", false);
			progressReader.Filter.SetSource(progress);

			BuildLayout(caption, canCancel);

			Style.Apply<uiDialog_Wait>(this, classes);
		}

		void OnCancelRequest()
		{
			// Only sets the shared CancelRequest flag on the progress source; the dialog does not
			// close itself here.
			if (progress != null) progress.CancelRequest = true;
		}

		public override void Animate(uiAnimationContext ac)
		{
			base.Animate(ac);

			if (progressReader != null)
			{
				var ms = progressReader.ReadMessages();
				if (ms.Count > 0)
				{
					// Barva stavového textu odpovídá typu poslední zprávy s textem.
					var msgColor = Style.Theme.Color_Foreground;

					foreach (var m in ms)
					{
						if (m.MessageType == bbAppLogMessage.enType.Progress)
						{
							// The first Progress message swaps the spinner for the bar row; later
							// ones skip this because the row is already visible.
							if (!barRow.IsVisible)
							{
								barRow.Setup.Show();
								spinner.Setup.Hide();
							}

							// Value is a percentage: 42 gives Fraction 0.42 and the label "42 %".
							bar.Fraction = m.Value / 100f;
							txtPercent.Setup.Text($"{m.Value} %");
						}

						if (string.IsNullOrEmpty(m.Message))
						{
							continue;
						}

						lastProgressMessage = m.Message;

						msgColor = m.MessageType switch
						{
							bbAppLogMessage.enType.Error => Style.Theme.Color_Error,
							bbAppLogMessage.enType.Warning => Style.Theme.Color_Warning,
							_ => Style.Theme.Color_Foreground,
						};
					}

					// The colour is applied only together with a text change, so a repeated
					// message keeps the colour it was first shown with.
					if (!string.IsNullOrEmpty(lastProgressMessage) && txtStatus.Text != lastProgressMessage)
					{
						txtStatus.Text = lastProgressMessage;
						txtStatus.Setup.ColorForeground(msgColor);
					}
				}
			}

			if (eTask != null)
			{
				if (eWaitResult != null)
				{
					var s = eWaitResult.State;
					if (!string.IsNullOrEmpty(s) && txtStatus.Text != s)
					{
						txtStatus.Text = s;
					}
				}

				// Both conditions are checked every frame, so a finished task waits for
				// minTimeout; a canceled or faulted task closes with Cancel, anything else with
				// Accept.
				if (eTask.IsCompleted && DateTime.UtcNow >= minTimeout)
				{
					if (IsCompletedSuccessfully(eTask))
						DialogResult.Accept();
					else
						DialogResult.Cancel();
				}
			}
		}

		static bool IsCompletedSuccessfully(Task t) => t.IsCompleted && !t.IsCanceled && !t.IsFaulted;

		public static uiDialog_Wait Show(uiObject caller, bbAppProgress_ths progress, string caption = null, bool canCancel = false)
		{
			// The result of ShowDialog is not awaited here; the dialog object is handed back to
			// the caller.
			var dlg = new uiDialog_Wait(progress, caption, canCancel);
			caller.ShowDialog(dlg);
			return dlg;
		}

		public static async Task Show(uiObject caller, Task task, string caption = null, uiWaitState_ths state = null, bool canCancel = false)
		{
			var dlg = new uiDialog_Wait(task, caption, state, canCancel);
			await caller.ShowDialog(dlg);

			// Runs after the dialog has closed. A faulted task rethrows its first inner exception
			// rather than the AggregateException, and a canceled one surfaces as
			// OperationCanceledException.
			if (task.IsFaulted && task.Exception != null)
				throw task.Exception.InnerException ?? task.Exception;

			if (task.IsCanceled)
				throw new OperationCanceledException();
		}

		public static async Task<T> Show<T>(uiObject caller, Task<T> task, string caption = null, uiWaitState_ths state = null, bool canCancel = false)
		{
			var dlg = new uiDialog_Wait(task, caption, state, canCancel);
			await caller.ShowDialog(dlg);

			if (task.IsFaulted && task.Exception != null)
				throw task.Exception.InnerException ?? task.Exception;

			if (task.IsCanceled)
				throw new OperationCanceledException();

			return task.Result;
		}
	}
}
