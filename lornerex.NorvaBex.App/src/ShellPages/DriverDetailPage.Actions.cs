/*
 * Implements the driver detail page's user actions: adding a selected regulation after
 * confirmation, choosing an evaluation interval, printing an evaluation report and changing a
 * message's state or comment. AddRegulation and SelectInterval update page state (regulationSet
 * via ChangeRegulations, period) from dialog results. PrintEvaluation reads driver, messages, the
 * timeline and evaluationPeriod to fill a two-table report. MarkProcessed and SaveComment both
 * route through SetMessageState, which sends the change to the API before mirroring it locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;

namespace ShellPages
{
	internal partial class DriverDetailPage
	{
		private async void AddRegulation()
		{
			DriverRegulation? Regulation = this.regulationTable.SelectedRow as DriverRegulation;

			// With no row selected, or one already in regulationSet, a message is shown and
			// nothing changes.
			if (Regulation == null)
			{
				await uiDialog_Message.Show(this, 쯌.GetText());
				return;
			}

			if (this.regulationSet.Contains(Regulation))
			{
				await uiDialog_Message.Show(this, 쯤.GetText());
				return;
			}

			// Confirmation text gets the catalog name and the regulation time converted to local
			// time.
			System.Boolean Accpeted = await uiDialog_Confirm.Show(쯍.GetText(null, new()
			{
				bbLocParam.Text(global::ShellCore.ShellSession.GetRegulationCatalog().GetText(Regulation)), 
				bbLocParam.Text($"{Regulation.Time.ToLocalTime():dd.MM.yyyy HH:mm}"), 
			}));

			if (Accpeted)
			{
				await this.ChangeRegulations(regulationSet => regulationSet.Add(Regulation));
			}
		}

		private async void SelectInterval()
		{
			(Boolean Ok, (DateTime Begin, DateTime End)? Interval) = await uiDialog_DateTimeInterval.ShowWithClear(this.period?.Item1, this.period?.Item2, this.timeline.TimeZone?.Id);


			// Returns only when the dialog was not accepted and gave no interval, so a clear with
			// Ok sets period to null.
			if (!Ok && Interval == null)
				return;

			this.period = Interval;
			this.GetShell();
		}

		private async void PrintEvaluation()
		{
			try
			{
				if (this.driver == null)
					return;

				String DriverName = this.driver.PersonalInformation?.FullName?.ToString()
					?? a.nj.쮲();

				// Any exception while building or opening the report is caught below and shown in
				// an error dialog instead of escaping this async void method.
				rep_EvaluationPrint Report = new()
				{
					Title = 쮃.GetText(null, new()
					{
						bbLocParam.Text(DriverName)
					}),
					Snapshot = this.timeline.RenderImage(2f),
				};

				Report.Details.Add((쮘.GetText(), DriverName));
				Report.Details.Add((쮼.GetText(), this.driverIdentity 
					?? a.nj.쮲()));

				if (this.evaluationPeriod != null)
					Report.Details.Add((쯯.GetText(), $"{this.evaluationPeriod.Value.Item1.ToLocalTime():dd.MM.yyyy}{a.nj.쮉쮜()}{this.evaluationPeriod.Value.Item2.ToLocalTime():dd.MM.yyyy}"));

				rep_EvaluationPrint.repPrintTable MessageTable = new()
				{
					Title = 쮚.GetText(),
				};
				MessageTable.Columns.AddRange(new String[]
				{
					bdm.GetText(), bdn.GetText(),
					bdp.GetText(), bdq.GetText(),
					bdr.GetText(), 쮚.GetText(),
				});
				// The message table's widths sum to 100 (11+11+13+10+15+40), one width per column
				// in the same order.
				MessageTable.ColumnWidths.AddRange(new Single[]
				{ 11f, 11f, 13f, 10f, 15f, 40f });


				// Messages run newest status time first; a null REF_StatusReg maps to
				// DateTime.MinValue and so sorts last.
				foreach (Message Message in this.messages
					.OrderByDescending(msg => msg.REF_StatusReg != null ? msg.REF_StatusReg.Value : DateTime.MinValue))
				{
					MessageTable.Rows.Add(new()
					{
						Message.TimeBegin == DateTime.MinValue
							? a.nj.쮉쮉()
							: Message.TimeBegin.ToLocalTime().ToString(a.nj.쮉쯪()),
						Message.TimeEnd == DateTime.MinValue
							? a.nj.쮉쮉()
							: Message.TimeEnd.ToLocalTime().ToString(a.nj.쮉쯪()),
						GetLocText(Message.Class),
						Message.GetLegalProvisionText(),
						Message.GetLegalLawText(),
						Message.GetText(),
					});
				}

				Report.Tables.Add(MessageTable);


				rep_EvaluationPrint.repPrintTable EventTable = new()
				{
					Title = 쮎.GetText(),
				};
				EventTable.Columns.AddRange(new String[]
				{
					bdp.GetText(), bdm.GetText(), bdn.GetText(), bdx.GetText(), bdy.GetText(),
				});
				// These five widths also sum to 100 (10+13+13+14+50).
				EventTable.ColumnWidths.AddRange(new Single[]
				{ 10f, 13f, 13f, 14f, 50f });

				foreach (DriverCardEventItem Item in lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline.CollectEvents(this.driver)
					.OrderByDescending(item => (DateTime)item.Key.TimeBegin))
				{
					// Rows follow the column order: kind (event or fault), begin, end, vehicle
					// registration, then the localized type text.
					EventTable.Rows.Add(new()
					{
						Item.Key.Type.IsEvent() ? beb.GetText() : bec.GetText(),
						((DateTime)Item.Key.TimeBegin).ToLocalTime().ToString(a.nj.쮉쯪()),
						((DateTime)Item.TimeEnd).ToLocalTime().ToString(a.nj.쮉쯪()),
						Item.VehicleRegistrationIdentification ?? a.nj.쮲(),
						global::ShellCore.bbWelmerioAppEventFaultExtensions.ToLocalizedText(Item.Key.Type),
					});
				}

				Report.Tables.Add(EventTable);

				await base.GetShell().OpenReport(Report);
			}
			catch (Exception Ex)
			{
				await uiDialog_Error.Show(Ex);
			}
		}

		private async Task MarkProcessed(Message Message)
		{
			Boolean Done = await this.SetMessageState(Message, MessageState.Processed);
			// Message info is shown again only when the state change succeeded.
			if (Done)
				this.ShowMessageInfo();
		}

		private async Task SaveComment(uiControlText CTX_Comment, Message Message)
		{
			Boolean Done = await this.SetMessageState(Message, null, CTX_Comment.Text);
			// The comment control is disposed whether or not saving succeeded.
			CTX_Comment.Dispose();
		}

		private async Task<Boolean> SetMessageState(Message Message, MessageState? NewState = null, String? NewComment = null)
		{
			// Without a driver identity or an API, nothing is sent and false is returned.
			if (this.driverIdentity == null || base.GetApi() == null)
				return false;

			try
			{
				await base.GetApi().MessageSetState(new()
				{
					Token = base.GetAccessToken(),

					DriverIdentity = this.driverIdentity,

					MessageIdentities = new() { Message.Identity ?? a.nj.쮲(), },

					State = NewState,

					Comment = NewComment,
				});


				// Local state is touched only after the API call returns without throwing, so a
				// failed call leaves the message's context unchanged.
				if (Message.REF_Context == null)
					Message.REF_Context = new()
					{
						Identity = Message.Identity,
					};

				// A null argument means "leave as is", so only the supplied state or comment
				// overwrites the cached context.
				if (NewState != null)
					Message.REF_Context.State = NewState.Value;

				if (NewComment != null)
					Message.REF_Context.Comment = NewComment;


				global::ShellCore.ShellSession.MarkSettingsChanged();
				base.GetShell()?.RefreshFastFor(10);

				// The table is invalidated so it redraws with the updated context.
				this.messageTable.Invalidate();

				return true;
			}
			catch (Exception Ex)
			{
				await uiDialog_Error.Show(Ex);
				return false;
			}
		}

	}

}
