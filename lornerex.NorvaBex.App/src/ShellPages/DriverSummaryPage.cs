/*
 * Shows one driver's summary as three rebuilt panels: personal and document details, an evaluation
 * of errors and unknown items, and a list of warnings. BuildLayout creates the headers and panels
 * once. Load takes a dashboard entry and draws it at once through UpdateView. LoadDriver then
 * fetches the full driver record and the regulation catalogue in parallel and redraws with both.
 * UpdateView clears and refills all three panels each time, so Animate calls it again when the
 * session dashboard time changes, and ApplyLanguage calls it after a language switch.
 */
using System;
using System.Linq;
using lornerex.App.Localization;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using SkiaSharp;

namespace ShellPages
{
	/// <summary>
	/// Keeps three sources for drawing: the dashboard entry being shown (currentDriver), the fuller
	/// record from the API (loadedDriver) and the regulation catalogue (regulations).
	/// </summary>
	internal class DriverSummaryPage : ShellCore.MainShellPage
	{
		/// <summary>
		/// Created in BuildLayout; UpdateView clears and refills each of these on every redraw, so
		/// anything added to them elsewhere does not survive a redraw.
		/// </summary>
		private lornerex.App.UI.uiObject infoPanel;
		private lornerex.App.UI.uiObject evaluationPanel;
		private lornerex.App.UI.uiObject warningsPanel;
		/// <summary>
		/// Null until Load runs, and every handler below returns early while it is null. Animate
		/// replaces it with a newer dashboard entry that has the same Identity.
		/// </summary>
		private lornerex.NorvaBex.API.Interface.DashBoardDriver currentDriver;
		/// <summary>
		/// Kept so ApplyLanguage can re-text them. actionsHeader is assigned last in BuildLayout,
		/// so ApplyLanguage tests it to know whether the layout exists yet.
		/// </summary>
		private lornerex.App.UI.uiText infoHeader;
		private lornerex.App.UI.uiText evaluationHeader;
		private lornerex.App.UI.uiText warningsHeader;
		private lornerex.App.UI.uiText actionsHeader;
		private lornerex.App.UI.uiButton detailButton;
		/// <summary>
		/// Load resets this to null when the identity changes, so one driver's details are not
		/// drawn under another's name. A reload that returns no driver keeps the old record.
		/// </summary>
		private lornerex.NorvaBex.API.Interface.Driver loadedDriver;
		/// <summary>
		/// While this is null, IsRegulationReported treats every name as reported and
		/// IsRegulationInvalid treats none as invalid.
		/// </summary>
		private lornerex.NorvaBex.API.Interface.RegulationInfo[] regulations;
		/// <summary>
		/// Resolves a localized entry with positional parameters, passing null as the first GetText
		/// argument like every other call in this class.
		/// </summary>
		private static string Text(lornerex.App.Localization.bbLoc c, params lornerex.App.Localization.bbLocParam[] pars)
		{
			return c.GetText(null, pars.ToList());
		}

		/// <summary>
		/// Dashboard timestamp last seen by Animate. Starting at MinValue makes the first
		/// comparison differ unless the session time is also MinValue.
		/// </summary>
		private System.DateTime lastDashBoardTime = System.DateTime.MinValue;
		/// <summary>
		/// Each entry is built once per type and read through GetText at draw time, so a language
		/// change shows at the next redraw.
		/// </summary>
		private static readonly bbLoc TitleLoc = new bbLoc(a.nj.쮲쮏(), a.nj.쮲쯖(), bbLocalizationPriority.Normal, a.nj.쮲쯈());
		private static readonly bbLoc InfoHeaderLoc = new bbLoc(a.nj.쮲쮠(), a.nj.쮲쯖(), bbLocalizationPriority.Normal, a.nj.쮲쯲());
		private static readonly bbLoc EvaluationHeaderLoc = new bbLoc(a.nj.쮲쯹(), a.nj.쮲쮧(), bbLocalizationPriority.Normal, a.nj.쮲쮋());
		private static readonly bbLoc WarningsHeaderLoc = new bbLoc(a.nj.쮲쯩(), a.nj.쮲쮐(), bbLocalizationPriority.Normal, a.nj.쮲쯗());
		private static readonly bbLoc ActionsHeaderLoc = new bbLoc(a.nj.쮲쯋(), a.nj.쯚쯁(), bbLocalizationPriority.Normal, a.nj.쮲쮭());
		private static readonly bbLoc DetailButtonLoc = new bbLoc(a.nj.쮲쮱(), a.nj.쮲쮕(), bbLocalizationPriority.Normal, a.nj.쮲쯭());
		private static readonly bbLoc NameLoc = new bbLoc(a.nj.쮲쯃(), a.nj.쮲쯝(), bbLocalizationPriority.Normal, a.nj.쮲쮟());
		private static readonly bbLoc BirthDateLoc = new bbLoc(a.nj.쮲쯡(), a.nj.쮲쯴(), bbLocalizationPriority.Normal, a.nj.쮲쮞());
		private static readonly bbLoc CardLoc = new bbLoc(a.nj.쮲쮴(), a.nj.쮲쯁(), bbLocalizationPriority.Normal, a.nj.쮲쯷());
		private static readonly bbLoc IdentityLoc = new bbLoc(a.nj.쮲쯜(), a.nj.쯦쯨(), bbLocalizationPriority.Normal, a.nj.쮲쯂());
		private static readonly bbLoc DrivingLicenseLoc = new bbLoc(a.nj.쮲쯺(), a.nj.쮲쮵(), bbLocalizationPriority.Normal, a.nj.쮲쮸());
		private static readonly bbLoc PhoneLoc = new bbLoc(a.nj.쮲쮾(), a.nj.쯦쯃(), bbLocalizationPriority.Normal, a.nj.쮲쮔());
		private static readonly bbLoc EmailLoc = new bbLoc(a.nj.쮲쯆(), a.nj.쯦쯡(), bbLocalizationPriority.Normal, a.nj.쮲쯇());
		private static readonly bbLoc DriverRegulationLoc = new bbLoc(a.nj.쮲쯢(), a.nj.쯣쮋(), bbLocalizationPriority.Normal, a.nj.쮲쯐());
		private static readonly bbLoc CarRegulationLoc = new bbLoc(a.nj.쮲쮂(), a.nj.쯦쮶(), bbLocalizationPriority.Normal, a.nj.쮲쮙());
		private static readonly bbLoc InvalidRegulationLoc = new bbLoc(a.nj.쮲쯱(), a.nj.쯣쯗(), bbLocalizationPriority.Normal, a.nj.쮲쮛());
		private static readonly bbLoc EmploymentLoc = new bbLoc(a.nj.쮲쮬(), a.nj.쮲쯊(), bbLocalizationPriority.Normal, a.nj.쮲쮷());
		private static readonly bbLoc ValidUntilLoc = new bbLoc(a.nj.쮲쮌(), a.nj.쮲쯓(), bbLocalizationPriority.Normal, a.nj.쮲쮦());
		private static readonly bbLoc NumberValidUntilLoc = new bbLoc(a.nj.쮲쯮(), a.nj.쮲쮶(), bbLocalizationPriority.Normal, a.nj.쮲쮇());
		private static readonly bbLoc EmployedSinceLoc = new bbLoc(a.nj.쮲쯘(), a.nj.쮲쯄(), bbLocalizationPriority.Normal, a.nj.쮲쯳());
		private static readonly bbLoc EmployedFromToLoc = new bbLoc(a.nj.쮲쮿(), a.nj.쮲쮥(), bbLocalizationPriority.Normal, a.nj.쮲쯠());
		private static readonly bbLoc AdrLoc = new bbLoc(a.nj.쮲쮒(), a.nj.쮲쯙(), bbLocalizationPriority.Normal, a.nj.쮲쮁());
		private static readonly bbLoc ProfessionalCardLoc = new bbLoc(a.nj.쮲쯔(), a.nj.쮝쯒(), bbLocalizationPriority.Normal, a.nj.쮝쯚());
		private static readonly bbLoc IdCardLoc = new bbLoc(a.nj.쮝쮉(), a.nj.쮝쯪(), bbLocalizationPriority.Normal, a.nj.쮝쮜());
		private static readonly bbLoc PassportLoc = new bbLoc(a.nj.쮝쯛(), a.nj.쮝찀(), bbLocalizationPriority.Normal, a.nj.쮝쮹());
		private static readonly bbLoc MedicalExamLoc = new bbLoc(a.nj.쮝쮩(), a.nj.쮝쮢(), bbLocalizationPriority.Normal, a.nj.쮝쯣());
		private static readonly bbLoc PsychoTestLoc = new bbLoc(a.nj.쮝쯦(), a.nj.쮝쯬(), bbLocalizationPriority.Normal, a.nj.쮝쮲());
		private static readonly bbLoc NightWorkExamLoc = new bbLoc(a.nj.쮝쮝(), a.nj.쮝쯶(), bbLocalizationPriority.Normal, a.nj.쮝쮯());
		private static readonly bbLoc EditLoc = new bbLoc(a.nj.쮝쮮(), a.nj.쮝쯸(), bbLocalizationPriority.Normal, a.nj.쮝쮨());
		private static readonly bbLoc ArchivedAtLoc = new bbLoc(a.nj.쮝쮫(), a.nj.쮝쯼(), bbLocalizationPriority.Normal, a.nj.쮝쯻());
		private static readonly bbLoc ArchivedLoc = new bbLoc(a.nj.쮝쯑(), a.nj.쮝쯰(), bbLocalizationPriority.Normal, a.nj.쮝쮺());
		private static readonly bbLoc ErrorsWithSolvedLoc = new bbLoc(a.nj.쮝쯏(), a.nj.쮝쮗(), bbLocalizationPriority.Normal, a.nj.쮝쯞());
		private static readonly bbLoc UnknownWithSolvedLoc = new bbLoc(a.nj.쮝쮄(), a.nj.쮝쯫(), bbLocalizationPriority.Normal, a.nj.쮝쮣());
		private static readonly bbLoc UnknownLoc = new bbLoc(a.nj.쮝쯎(), a.nj.쮝쮻(), bbLocalizationPriority.Normal, a.nj.쮝쯀());
		private static readonly bbLoc UnknownSolvedLoc = new bbLoc(a.nj.쮝쮅(), a.nj.쮝쯟(), bbLocalizationPriority.Normal, a.nj.쮝쯕());
		private static readonly bbLoc ErrorsLoc = new bbLoc(a.nj.쮝쯨(), a.nj.쮝쮍(), bbLocalizationPriority.Normal, a.nj.쮝쮰());
		private static readonly bbLoc ShowSolvedLoc = new bbLoc(a.nj.쮝쯅(), a.nj.쮝쮑(), bbLocalizationPriority.Normal, a.nj.쮝쮡());
		private static readonly bbLoc ErrorsSolvedLoc = new bbLoc(a.nj.쮝쮓(), a.nj.쮝쯵(), bbLocalizationPriority.Normal, a.nj.쮝쮳());
		private static readonly bbLoc NoProblemsLoc = new bbLoc(a.nj.쮝쮈(), a.nj.쯬쯝(), bbLocalizationPriority.Normal, a.nj.쮝쯽());
		private static readonly bbLoc InfringementsLoc = new bbLoc(a.nj.쮝쯾(), a.nj.쮝쮤(), bbLocalizationPriority.Normal, a.nj.쮝쮽());
		private static readonly bbLoc RecordsLoc = new bbLoc(a.nj.쮝쯥(), a.nj.쮝쯤(), bbLocalizationPriority.Normal, a.nj.쮝쯌());
		private static readonly bbLoc DataAfterEmploymentEndLoc = new bbLoc(a.nj.쮝쯍(), a.nj.쮝쮊(), bbLocalizationPriority.Normal, a.nj.쮝쯉());
		private static readonly bbLoc NoCardDownloadLoc = new bbLoc(a.nj.쮝쮃(), a.nj.쮝쮘(), bbLocalizationPriority.Normal, a.nj.쮝쮼());
		private static readonly bbLoc CardDownloadCheckLoc = new bbLoc(a.nj.쮝쯯(), a.nj.쮝쮚(), bbLocalizationPriority.Normal, a.nj.쮝쮎());
		private static readonly bbLoc CardDownloadDaysLoc = new bbLoc(a.nj.쮝쯿(), a.nj.쮝쯧(), bbLocalizationPriority.Normal, a.nj.쮝쮖());
		private static readonly bbLoc CardExpiresLoc = new bbLoc(a.nj.쮝쮪(), a.nj.쮝쮆(), bbLocalizationPriority.Normal, a.nj.쮝쮏());
		private static readonly bbLoc NotConfiguredLoc = new bbLoc(a.nj.쮝쯖(), a.nj.쮝쯈(), bbLocalizationPriority.Normal, a.nj.쮝쮠());
		private static readonly bbLoc NoRegulationLoc = new bbLoc(a.nj.쮝쯲(), a.nj.쮝쯹(), bbLocalizationPriority.Normal, a.nj.쮝쮧());
		private static readonly bbLoc CardExpiredLoc = new bbLoc(a.nj.쮝쮋(), a.nj.쮝쯩(), bbLocalizationPriority.Normal, a.nj.쮝쮐());
		/// <summary>
		/// Builds the layout right away, so the headers and panels exist before Load or UpdateView
		/// touch them.
		/// </summary>
		public DriverSummaryPage(string c = null, lornerex.App.UI.uiStyle g = null) : base(c, g)
		{
			this.BuildLayout();
		}
		/// <summary>
		/// Adds header and panel pairs in display order. Only the actions panel stays in a local,
		/// since it holds just the detail entry and is never refilled.
		/// </summary>
		private void BuildLayout()
		{
			base.SetTitle(TitleLoc);
			global::쯒.쯨.AddSectionHeader(this, out infoHeader, InfoHeaderLoc);
			infoPanel = global::쯒.쯨.AddPanel(this);
			global::쯒.쯨.AddSectionHeader(this, out evaluationHeader, EvaluationHeaderLoc);
			evaluationPanel = global::쯒.쯨.AddPanel(this);
			global::쯒.쯨.AddSectionHeader(this, out warningsHeader, WarningsHeaderLoc);
			warningsPanel = global::쯒.쯨.AddPanel(this);
			global::쯒.쯨.AddSectionHeader(this, out actionsHeader, ActionsHeaderLoc);
			var c = global::쯒.쯨.AddPanel(this);
			// The result is kept in detailButton so ApplyLanguage can set its caption again.
			detailButton = global::쯒.쯨.쯒(c, DetailButtonLoc, this.OnDetail, false, false, false, false);
		}

		/// <summary>
		/// Identity is compared before currentDriver is overwritten, so the cached record is
		/// dropped only for a different driver. Reloading the same driver keeps it, and the first
		/// UpdateView can still show full details. c must not be null, since its FullName is read
		/// unconditionally.
		/// </summary>
		public void Load(lornerex.NorvaBex.API.Interface.DashBoardDriver c)
		{
			if (currentDriver == null || currentDriver.Identity != c.Identity)
			{
				loadedDriver = null;
			}
			currentDriver = c;
			base.SetTitle(c.FullName);
			this.UpdateView(c, null);
			this.LoadDriver();
		}
		/// <summary>
		/// Runs from Load and again from PrepareToShow, so showing the page again refetches. It
		/// does nothing without a current driver or an API. Documents, Data and Evaluation are all
		/// requested as false.
		/// </summary>
		private async void LoadDriver()
		{
			if (currentDriver == null || this.GetApi() == null)
			{
				return;
			}
			try
			{
				// Both requests start before the await, so they run at the same time.
				var driverTask = this.GetApi().DriverLoad(
				new lornerex.NorvaBex.API.Interface.API_DriverLoad_Request
				{
					Token = this.GetAccessToken(),
					DriverIdentity = currentDriver.Identity,

					Documents = false,
					Data = false,
					Evaluation = false,
				});
				var regulationsTask = this.GetApi().RegulationsLoad(
				new lornerex.NorvaBex.API.Interface.API_RegulationsLoad_Request
				{
					Token = this.GetAccessToken()
				});

				// If either task faults, the await throws. The catch then leaves the page as drawn
				// from dashboard data, with loadedDriver and regulations unchanged.
				await System.Threading.Tasks.Task.WhenAll(new System.Threading.Tasks.Task[]
				{
					driverTask,
					regulationsTask
				});
				// Reading Result does not block here, because WhenAll has already completed both
				// tasks.
				lornerex.NorvaBex.API.Interface.API_DriverLoad_Response driverResponse = driverTask.Result;
				var regulationsResponse = regulationsTask.Result;

				// A response without a driver keeps any earlier record, but the catalogue is
				// replaced even when the new one is null.
				if (driverResponse.Driver != null)
				{
					loadedDriver = driverResponse.Driver;
				}
				regulations = regulationsResponse.Regulations;
				// Redraws with currentDriver as it is now, which Animate may have swapped for a
				// newer entry during the await.
				this.UpdateView(currentDriver, loadedDriver);
			}
			catch
			{
				// ignore
			}
		}
		/// <summary>
		/// Returns true when there is no catalogue, or when the catalogue lacks the name. A listed
		/// name counts only if its Group is Reported. Example: with A Reported and B Invalid, A
		/// gives true, B gives false and an unlisted C gives true.
		/// </summary>
		private bool IsRegulationReported(string c)
		{
			if (regulations == null)
			{
				return true;
			}
			var i = regulations.FirstOrDefault(x => x.Name == c
		);
			return i == null || i.Group == lornerex.NorvaBex.API.Interface.RegulationGroup.Reported;
		}
		/// <summary>
		/// The default is the opposite of IsRegulationReported: true only when the catalogue is
		/// loaded and lists the name with Group Invalid.
		/// </summary>
		private bool IsRegulationInvalid(string c)
		{
			var i = regulations?.FirstOrDefault(x => x.Name == c
		);
			return i != null && i.Group == lornerex.NorvaBex.API.Interface.RegulationGroup.Invalid;
		}
		/// <summary>
		/// Returns the raw name when there is no catalogue, the name is empty or the name is
		/// unlisted. Only listed names go through LocalizeNormName.
		/// </summary>
		private string LocalizeRegulationName(string c)
		{
			if (regulations == null || string.IsNullOrEmpty(c))
			{
				return c;
			}
			var i = regulations.FirstOrDefault(x => x.Name == c
		);
			if (i == null)
			{
				return c;
			}
			return lornerex.NorvaBex.API.Localization.locMessages.LocalizeNormName(c, null);
		}
		/// <summary>
		/// c and driver can each lack data, so values fall back from one to the other or to
		/// sentinels. DateTime.MinValue and int.MaxValue both mean unknown.
		/// </summary>
		private void UpdateView(lornerex.NorvaBex.API.Interface.DashBoardDriver c, lornerex.NorvaBex.API.Interface.Driver driver)
		{
			// Skips null or whitespace values, so missing data leaves no empty row.
			void AddRow(string label, string value)
			{
				if (!string.IsNullOrWhiteSpace(value))
				{
					global::쯒.쯨.AddLabelValue(infoPanel, label, value);
				}
			}

			// The regulation's own TimeZoneID wins. If it is empty, the driver's zone is used, or
			// a fixed fallback when no driver is loaded. Inherited regulations get the common
			// inherited text appended. A null regulation gives null, which AddRow skips.
			string FormatRegulation(lornerex.NorvaBex.API.Interface.DriverRegulation regulation, bool isInherited)
			{
				if (regulation == null)
				{
					return null;
				}
				var timeZone = string.IsNullOrEmpty(regulation.TimeZoneID)
				? (driver?.TimeZoneID ?? a.nj.쮲())
				: regulation.TimeZoneID;
				var text = LocalizeRegulationName(regulation.RegulationName);
				if (!string.IsNullOrEmpty(timeZone))
				{
					text = text + a.nj.찀쯹() + timeZone + a.nj.쯊();
				}
				if (isInherited)
				{
					text = text + a.nj.쯶쯰() + TextResources.CommonTexts.Inherited.GetText(null, null);
				}
				return text;
			}

			var personal = driver?.PersonalInformation;
			var company = driver?.CompanyInformation;
			var evaluation = c?.EvaluationOverview;
			// Example: a download 10.7 days ago truncates to 10. An unknown date becomes
			// int.MaxValue, which the warnings read as never downloaded.
			var lastDownload = evaluation?.LastCardDownload ?? System.DateTime.MinValue;
			var daysSinceDownload = (lastDownload != System.DateTime.MinValue)
			? (int)(System.DateTime.UtcNow - lastDownload).TotalDays
			: int.MaxValue;
			// Set only for a known date for which IsSet returns false. An unknown date goes to the
			// never-downloaded warning instead.
			var downloadFlagged = (lastDownload != System.DateTime.MinValue) && !global::쯒.쯨.IsSet(lastDownload);
			var cardExpiry = evaluation?.CardExpiry ?? System.DateTime.MinValue;
			// Truncates toward zero, so 2.5 days ahead gives 2 and half a day past gives 0. The
			// count only turns negative after a full day past expiry. It also chooses between the
			// card row and the identity row.
			var daysToExpiry = (cardExpiry != System.DateTime.MinValue)
			? (int)(cardExpiry - System.DateTime.UtcNow).TotalDays
			: int.MaxValue;
			// Without a dashboard entry the driver counts as configured, so the not-configured
			// warning needs an explicit false.
			var configured = c?.IsConfigured ?? true;
			// Active and in-progress counts are summed as open. Example: 2 active and 1 in
			// progress give errors 3, with the solved count kept separate.
			var errors = (evaluation?.ErrorsActive ?? 0) + (evaluation?.ErrorsInprogress ?? 0);
			var errorsSolved = evaluation?.ErrorsSolved ?? 0;
			var unknown = (evaluation?.UnknownActive ?? 0) + (evaluation?.UnknownInprogress ?? 0);
			var unknownSolved = evaluation?.UnknownSolved ?? 0;
			// Employment counts as ended only for a real date that is not after now. The full
			// record's end date wins over the dashboard's.
			var employmentEnd = company?.EmploymentEndDate ?? c?.EmploymentEndDate;
			var employmentEnded = (employmentEnd != null) && (employmentEnd.Value != System.DateTime.MinValue) && (employmentEnd.Value <= System.DateTime.UtcNow);
			var own = driver?.Regulations ?? new System.Collections.Generic.List<lornerex.NorvaBex.API.Interface.DriverRegulation>();
			var inherited = driver?.InheritedRegulations ?? new System.Collections.Generic.List<lornerex.NorvaBex.API.Interface.DriverRegulation>();
			// Own regulations are used if any qualifies, otherwise the inherited list. The choice
			// is made separately for reported and invalid regulations. With no catalogue, every
			// own regulation is reported, so a non-empty own list always wins.
			var reportedSource = own.Any(x => IsRegulationReported(x.RegulationName)) ? own : inherited;
			var invalidSource = own.Any(x => IsRegulationInvalid(x.RegulationName)) ? own : inherited;
			// Picks the newest (largest Time) reported regulation with Driver scope, and the next
			// line does the same for Car scope. A null driverRegulation raises the no-regulation
			// warning once a full record exists.
			var driverRegulation = reportedSource.Where(x => x.RegulationScope == lornerex.NorvaBex.API.Interface.RegulationScope.Driver && IsRegulationReported(x.RegulationName)).OrderByDescending(x => x.Time).FirstOrDefault();
			var carRegulation = reportedSource.Where(x => x.RegulationScope == lornerex.NorvaBex.API.Interface.RegulationScope.Car && IsRegulationReported(x.RegulationName)).OrderByDescending(x => x.Time).FirstOrDefault();
			var invalidRegulation = invalidSource.Where(x => IsRegulationInvalid(x.RegulationName)).OrderByDescending(x => x.Time).FirstOrDefault();
			infoPanel.Clear();
			var birthDate = personal?.DateOfBirth ?? System.DateTime.MinValue;
			AddRow(NameLoc.GetText(null, null), c?.FullName ?? personal?.FullName?.ToString());
			// Dates not after 1900-01-01, including the MinValue default, count as unset and
			// produce no row.
			AddRow(BirthDateLoc.GetText(null, null), (birthDate > new System.DateTime(1900, 1, 1)) ? birthDate.ToString(a.nj.쯦쯪()) : null);
			var identity = c?.Identity ?? driver?.Identity;
			// With a known expiry, the card row joins identity and expiry date; an empty identity
			// then yields no row. Without an expiry, the identity appears alone under its own
			// label.
			if (daysToExpiry != int.MaxValue)
			{
				AddRow(CardLoc.GetText(null, null),
				(!string.IsNullOrEmpty(identity))
				? Text(NumberValidUntilLoc,
				new lornerex.App.Localization.bbLocParam[]
				{
					lornerex.App.Localization.bbLocParam.Text(identity),
					lornerex.App.Localization.bbLocParam.Text(cardExpiry.ToLocalTime().ToString(a.nj.쯦쯪()))
				})
				: null);
			}
			else
			{
				AddRow(IdentityLoc.GetText(null, null), identity);
			}
			// The licence number exists only on the full record, so before loading the licence row
			// can show at most a date.
			var documents = driver?.PersonalDocuments ?? c?.PersonalDocuments;
			var license = driver?.DrivingLicenseInfo;
			AddRow(DrivingLicenseLoc.GetText(null, null),
			FormatNumberAndDate(license?.DrivingLicenseNumber, documents?.DrivingLicenseValidUntil));
			AddRow(PhoneLoc.GetText(null, null), personal?.Phone ?? c?.Phone);
			AddRow(EmailLoc.GetText(null, null), personal?.Email ?? c?.Email);
			AddRow(DriverRegulationLoc.GetText(null, null), FormatRegulation(driverRegulation, reportedSource == inherited));
			AddRow(CarRegulationLoc.GetText(null, null), FormatRegulation(carRegulation, reportedSource == inherited));
			AddRow(InvalidRegulationLoc.GetText(null, null), FormatRegulation(invalidRegulation, invalidSource == inherited));

			/* EMPLOYMENT */
			string employment = null;
			// Needs the full record's start date. A missing or MinValue end gives open-ended text,
			// otherwise a range is shown. This label is added even when employment stays null.
			if (company != null)
			{
				var start = company.EmploymentStartDate;
				var end = company.EmploymentEndDate;
				if (start != null)
				{
					string startText = start.Value.ToLocalTime().ToString(a.nj.쯦쯪());
					if ((end == null) || (end.Value == System.DateTime.MinValue))
					{
						employment = Text(EmployedSinceLoc, bbLocParam.Text(startText));
					}
					else
					{
						employment = Text(EmployedFromToLoc, bbLocParam.Text(startText), bbLocParam.Text(end.Value.ToLocalTime().ToString(a.nj.쯦쯪())));
					}
				}
			}
			global::쯒.쯨.AddLabelValue(infoPanel, EmploymentLoc.GetText(null, null), employment);

			// docs
			var documentRows = new System.Collections.Generic.List<(string Label, string Value)>();
			var adr = FormatNumberAndDate(documents?.AdrNumber, documents?.AdrValidUntil);
			if (adr != null)
			{
				documentRows.Add((AdrLoc.GetText(null, null), adr));
			}

			var professionalCard = FormatNumberAndDate(documents?.ProfessionalCardNumber, documents?.ProfessionalCardValidUntil);
			if (professionalCard != null)
			{
				documentRows.Add((ProfessionalCardLoc.GetText(null, null), professionalCard));
			}

			var idCard = FormatNumberAndDate(documents?.IdCardNumber, documents?.IdCardValidUntil);
			if (idCard != null)
			{
				documentRows.Add((IdCardLoc.GetText(null, null), idCard));
			}

			var passport = FormatNumberAndDate(documents?.PassportNumber, documents?.PassportValidUntil);
			if (passport != null)
			{
				documentRows.Add((PassportLoc.GetText(null, null), passport));
			}

			var medicalExam = FormatNumberAndDate(null, documents?.MedicalExamValidUntil);
			if (medicalExam != null)
			{
				documentRows.Add((MedicalExamLoc.GetText(null, null), medicalExam));
			}

			var psychoTest = FormatNumberAndDate(null, documents?.PsychoTestValidUntil);
			if (psychoTest != null)
			{
				documentRows.Add((PsychoTestLoc.GetText(null, null), psychoTest));
			}

			var nightWorkExam = FormatNumberAndDate(null, documents?.NightWorkExamValidUntil);
			if (nightWorkExam != null)
			{
				documentRows.Add((NightWorkExamLoc.GetText(null, null), nightWorkExam));
			}

			if (documentRows.Count > 0)
			{
				global::쯒.쯨.AddSeparator(infoPanel);
				foreach (var (label, value) in documentRows)
				{
					global::쯒.쯨.AddLabelValue(infoPanel, label, value);
				}
			}
			// OnEditDriver is passed as the handler here and hands the cached full record to the
			// shell.
			global::쯒.쯨.AddSeparator(infoPanel);
			global::쯒.쯨.쯒(infoPanel, EditLoc.GetText(null, null), this.OnEditDriver, false, false, false, false);
			// The archived time exists only on the full record. Without it, plain archived text is
			// shown.
			if (c?.Archived ?? driver?.Archived ?? false)
			{
				var archivedTime = driver?.ArchivedTime ?? System.DateTime.MinValue;
				global::쯒.쯨.AddTextLine(infoPanel, (archivedTime != System.DateTime.MinValue) ? Text(ArchivedAtLoc, bbLocParam.Text(archivedTime.ToLocalTime().ToString(a.nj.쯦쯪()))) : ArchivedLoc.GetText(null, null), global::쯒.쯨.쯦, false);
			}
			// Open errors get an entry opening the error list. With no open errors or unknowns,
			// solved errors get a line plus a show-solved entry. No-problems appears only when all
			// four counts are zero.
			evaluationPanel.Clear();
			if (errors > 0)
			{
				global::쯒.쯨.쯒(evaluationPanel, (errorsSolved > 0) ? Text(ErrorsWithSolvedLoc, bbLocParam.Number(errors), bbLocParam.Number(errorsSolved)) : Text(ErrorsLoc, bbLocParam.Number(errors)), _ => ShowErrors(global::ShellCore.DriverErrorKind.쯚), false, true, false, false);
			}
			else if (unknown == 0)
			{
				if (errorsSolved > 0)
				{
					global::쯒.쯨.AddTextLine(evaluationPanel, Text(ErrorsSolvedLoc, bbLocParam.Number(errorsSolved)), default(SKColor?), false);
					global::쯒.쯨.쯒(evaluationPanel, ShowSolvedLoc.GetText(null, null), this.OnShowSolvedErrors, false, false, false, false);
				}
				else if (unknownSolved == 0)
				{
					global::쯒.쯨.AddTextLine(evaluationPanel, NoProblemsLoc.GetText(null, null), default(SKColor?), false);
				}
			}

			// Handled independently of errors, so an error entry and an unknown entry can both
			// appear.
			if (unknown > 0)
			{
				global::쯒.쯨.쯒(evaluationPanel, (unknownSolved > 0) ? Text(UnknownWithSolvedLoc, bbLocParam.Number(unknown), bbLocParam.Number(unknownSolved)) : Text(UnknownLoc, bbLocParam.Number(unknown)), _ => ShowErrors(global::ShellCore.DriverErrorKind.쮉), false, true, false, false);
			}
			else if (unknownSolved > 0)
			{
				global::쯒.쯨.AddTextLine(evaluationPanel, Text(UnknownSolvedLoc, bbLocParam.Number(unknownSolved)), default(SKColor?), false);
			}

			// These two entries are added on every redraw, whatever the counts are.
			global::쯒.쯨.쯒(evaluationPanel, InfringementsLoc.GetText(null, null), this.OnShowInfringements, false, false, false, false);
			global::쯒.쯨.쯒(evaluationPanel, RecordsLoc.GetText(null, null), this.OnShowRecords, false, false, false, false);
			// Download warnings form one else-if chain, so at most one appears, and each passes a
			// handler calling the shell's ShowImport. The later checks are independent, and
			// hasWarning decides whether no-problems closes the panel.
			warningsPanel.Clear();
			var hasWarning = false;
			if (employmentEnded)
			{
				// After employment ended, only a last download older than the end date warns, and
				// an unknown download (MinValue) is always older.
				if (lastDownload < employmentEnd.Value)
				{
					global::쯒.쯨.쯒(warningsPanel, Text(DataAfterEmploymentEndLoc, bbLocParam.Text(employmentEnd.Value.ToLocalTime().ToString(a.nj.쯦쯪()))), _ => base.GetShell()?.ShowImport(), false, true, false, false);
					hasWarning = true;
				}
			}
			else if (daysSinceDownload == int.MaxValue)
			{
				global::쯒.쯨.쯒(warningsPanel, NoCardDownloadLoc.GetText(null, null), _ => base.GetShell()?.ShowImport(), false, true, false, false);
				hasWarning = true;
			}
			else if (downloadFlagged)
			{
				global::쯒.쯨.쯒(warningsPanel, CardDownloadCheckLoc.GetText(null, null), _ => base.GetShell()?.ShowImport(), false, true, false, false);
				hasWarning = true;
			}
			else if (daysSinceDownload >= global::ShellCore.ShellSession.GetWatchLimits().CardDownloadWarnDays)
			{
				// The limit is read from the session on each redraw. Example: with a limit of 28,
				// a download 28.3 days ago gives 28 and warns.
				global::쯒.쯨.쯒(warningsPanel, Text(CardDownloadDaysLoc, bbLocParam.Count(daysSinceDownload)), _ => base.GetShell()?.ShowImport(), false, true, false, false);
				hasWarning = true;
			}
			if (!configured)
			{
				global::쯒.쯨.쯒(warningsPanel, NotConfiguredLoc.GetText(null, null), this.OnEditDriver, false, true, false, false);
				hasWarning = true;
			}
			// Checked only once the full record is loaded, so dashboard data alone never yields
			// this warning.
			if (driver != null && driverRegulation == null)
			{
				global::쯒.쯨.쯒(warningsPanel, NoRegulationLoc.GetText(null, null), this.OnEditDriver, false, true, false, false);
				hasWarning = true;
			}
			// Skipped when employment has ended or the expiry is unknown. Otherwise a negative
			// count warns as expired, and any other count is compared inclusively with
			// CardExpiryWarnDays.
			if (!employmentEnded && daysToExpiry != int.MaxValue)
			{
				if (daysToExpiry < 0)
				{
					global::쯒.쯨.AddTextLine(warningsPanel, CardExpiredLoc.GetText(null, null), global::쯒.쯨.쯦, false);
					hasWarning = true;
				}
				else if (daysToExpiry <= global::ShellCore.ShellSession.GetWatchLimits().CardExpiryWarnDays)
				{
					global::쯒.쯨.AddTextLine(warningsPanel, Text(CardExpiresLoc, bbLocParam.Count(daysToExpiry)), global::쯒.쯨.쯦, false);
					hasWarning = true;
				}
			}

			// Applies only while employed. A date not after now warns as expired and skips the
			// countdown. A truncated count of 0 (under a day left) uses text without the number.
			// Example: 3.9 days left with a limit of 7 gives 3 and warns.
			if (!employmentEnded)
			{
				foreach (var (name, validUntil) in lornerex.NorvaBex.App.CustomUICommands.VehicleStatus.GetDocuments(documents))
				{
					var days = (int)(validUntil - System.DateTime.UtcNow).TotalDays;
					if (validUntil <= System.DateTime.UtcNow)
					{
						global::쯒.쯨.쯒(warningsPanel, a.nj.쮲쯿() + name + a.nj.쮲쯧(), this.OnEditDriver, false, true, false, false);
						hasWarning = true;
						continue;
					}
					if (days <= global::ShellCore.ShellSession.GetWatchLimits().DocumentWarnDays)
					{
						global::쯒.쯨.쯒(warningsPanel,
						(days != 0)
						? (a.nj.쮲쯿() + name + a.nj.쮲쮖() + days + a.nj.쮲쮪())
						: (a.nj.쮲쯿() + name + a.nj.쮲쮆()),
						this.OnEditDriver, false, true, false, false);
						hasWarning = true;
					}
				}
			}
			if (!hasWarning)
			{
				global::쯒.쯨.AddTextLine(warningsPanel, NoProblemsLoc.GetText(null, null), default(SKColor?), false);
			}
			// Invalidates the page only after all three panels are rebuilt.
			base.Invalidate(0, false, false);
		}
		/// <summary>
		/// On each call, compares the session dashboard time with the last one seen; if it changed,
		/// it swaps in this driver's new entry and redraws with the cached record. The time is
		/// stored even when the driver is missing, so the search is not repeated until the
		/// dashboard changes again.
		/// </summary>
		public override void Animate(lornerex.App.UI.uiAnimationContext ac)
		{
			base.Animate(ac);
			if (currentDriver == null)
			{
				return;
			}
			if (global::ShellCore.ShellSession.GetDashboardTime() != lastDashBoardTime)
			{
				lastDashBoardTime = global::ShellCore.ShellSession.GetDashboardTime();
				var updated = global::ShellCore.ShellSession.GetDashboard()?.Drivers?.FirstOrDefault(IsCurrentDriver);
				if (updated != null)
				{
					currentDriver = updated;
					this.UpdateView(currentDriver, loadedDriver);
				}
			}
		}
		/// <summary>
		/// Returns after setting the title while actionsHeader is still null, as before BuildLayout
		/// has run. Otherwise it re-texts headers and redraws so row labels follow the new
		/// language.
		/// </summary>
		protected override void ApplyLanguage()
		{
			base.SetTitle(currentDriver != null ? currentDriver.FullName : TitleLoc.GetText(null, null));
			if (actionsHeader == null)
			{
				return;
			}
			infoHeader.Setup.Text(InfoHeaderLoc.GetText(null, null));
			evaluationHeader.Setup.Text(EvaluationHeaderLoc.GetText(null, null));
			warningsHeader.Setup.Text(WarningsHeaderLoc.GetText(null, null));
			actionsHeader.Setup.Text(ActionsHeaderLoc.GetText(null, null));
			detailButton.Setup.Caption(DetailButtonLoc.GetText(null, null));
			if (currentDriver != null)
			{
				this.UpdateView(currentDriver, loadedDriver);
			}
		}
		/// <summary>
		/// LoadDriver returns at once if Load has not set a driver yet.
		/// </summary>
		public override void PrepareToShow()
		{
			this.LoadDriver();
		}
		/// <summary>
		/// Passes loadedDriver, which is null until a load has succeeded.
		/// </summary>
		private void OnEditDriver(lornerex.App.UI.uiButton c)
		{
			if (currentDriver == null)
			{
				return;
			}
			base.GetShell()?.ShowDriverPersonalData(currentDriver.Identity, loadedDriver);
		}
		private void OnShowInfringements(lornerex.App.UI.uiButton c)
		{
			if (currentDriver == null)
			{
				return;
			}
			// Passes no date range.
			base.GetShell()?.ShowDriverDetail(currentDriver.Identity, default((System.DateTime, System.DateTime)?), null);
		}
		/// <summary>
		/// The open-error and unknown entries pass other kinds to ShowErrors.
		/// </summary>
		private void OnShowSolvedErrors(lornerex.App.UI.uiButton c)
		{
			this.ShowErrors(global::ShellCore.DriverErrorKind.쯒);
		}
		private void ShowErrors(global::ShellCore.DriverErrorKind c)
		{
			if (currentDriver == null)
			{
				return;
			}
			base.GetShell()?.ShowDriverErrors(currentDriver.Identity, currentDriver.FullName, c);
		}
		private void OnShowRecords(lornerex.App.UI.uiButton c)
		{
			if (currentDriver == null)
			{
				return;
			}
			// Passes no preloaded record and no date bounds.
			base.GetShell()?.ShowGpsPositions(currentDriver.Identity, default(lornerex.NorvaBex.API.Interface.Driver), default(System.DateTime?), default(System.DateTime?));
		}

		private void OnDetail(lornerex.App.UI.uiButton c)
		{
			if (currentDriver != null)
			{
				base.GetShell()?.ShowDriverFiles(currentDriver.Identity, currentDriver.FullName);
			}
		}
		/// <summary>
		/// A null or MinValue date counts as absent. Cases: with neither present, the result is
		/// null; with only a date, the valid-until text; with only a number, the number unchanged;
		/// with both, the number-valid-until text. Dates are converted to local time before
		/// formatting.
		/// </summary>
		internal static string FormatNumberAndDate(string c, System.DateTime? g)
		{
			bool i = g != null && g.Value != System.DateTime.MinValue;
			if (string.IsNullOrEmpty(c) && !i)
			{
				return null;
			}
			if (string.IsNullOrEmpty(c))
			{
				return Text(ValidUntilLoc, bbLocParam.Text(g.Value.ToLocalTime().ToString(a.nj.쯦쯪())));
			}
			if (!i)
			{
				return c;
			}
			return Text(NumberValidUntilLoc, bbLocParam.Text(c), bbLocParam.Text(g.Value.ToLocalTime().ToString(a.nj.쯦쯪())));
		}
		/// <summary>
		/// Predicate for Animate's dashboard search, which runs only after Animate has checked that
		/// currentDriver is not null.
		/// </summary>
		private bool IsCurrentDriver(lornerex.NorvaBex.API.Interface.DashBoardDriver c)
		{
			return c.Identity == currentDriver.Identity;
		}
	}
}
