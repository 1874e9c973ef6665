/*
 * A home page that shows a dashboard of drivers, vehicles and background status, with notice and
 * error cards above it. The constructor creates every card once. Update_UI then rebuilds the card
 * contents from Get_DashBoard(), and Animate calls it again whenever the dashboard timestamp
 * changes. Update_UI also starts Update_UserLogin, which queries the API and calls Update_Notices
 * only when the company or user flags change. The ignore-errors time is kept in memory and in a
 * persisted setting, and it filters which error messages appear. Each card click handler routes
 * through GetT0() to another page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.Server.Update;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
using Shell;

namespace P
{
	/// <summary>
	/// A page is not usable until its constructor has run, because every card field is created in
	/// Setup_Cards. Update_UI and OnUpdateLanguage check Card_DashBoard_VehicleState for null to
	/// detect whether that has happened.
	/// </summary>
	class P0_Home : ShellPage
	{
		private uiObject Card_DashBoard_State;
		private uiObject Card_DashBoard_DriverState;
		private uiObject Card_DashBoard_VehicleState;
		/// <summary>
		/// This card and its header text are created only outside the browser, so both fields stay
		/// null there and Update_UI skips the hot-plug section.
		/// </summary>
		private uiObject? Card_HotPlug;
		private uiText Text_DashBoard_Title;
		private uiText Text_DashBoard_Drivers;
		private uiText Text_DashBoard_Vehicles;
		private uiText? Text_HotPlug_Dashboard;
		private uiObject Card_Notice_Header;
		private uiObject Card_Notice;
		private uiText Text_Notice_Title;
		private uiObject Card_Error_Header;
		private uiObject Card_Error;
		private uiText Text_Error_Title;
		/// <summary>
		/// These are the localized texts for the page. Where _Few and _Many variants exist, the
		/// count-based GetStateString overload chooses among them.
		/// </summary>
		private static readonly bbLoc Loc_DashBoard_Title = new bbLoc(a.nj.쯬쮅(), a.nj.쯬쯟(), bbLocalizationPriority.Required, a.nj.쯬쯕());
		private static readonly bbLoc Loc_DashBoard_Drivers = new bbLoc(a.nj.쯬쯨(), a.nj.쯛쮴(), bbLocalizationPriority.Required, a.nj.쯬쮍());
		private static readonly bbLoc Loc_DashBoard_Vehicles = new bbLoc(a.nj.쯬쮰(), a.nj.쯛쯜(), bbLocalizationPriority.Required, a.nj.쯬쯅());
		private static readonly bbLoc Loc_HotPlug_Dashboard = new bbLoc(a.nj.쯬쮑(), a.nj.쯬쮡(), bbLocalizationPriority.Required, a.nj.쯬쮓());
		private static readonly bbLoc Loc_HotPlug_Open = new bbLoc(a.nj.쯬쯵(), a.nj.쯬쮳(), bbLocalizationPriority.Required, a.nj.쯬쮈());
		private static readonly bbLoc Loc_Page_Title = new bbLoc(a.nj.쯬쯽(), a.nj.쯛쯃(), bbLocalizationPriority.Required, a.nj.쯬쯾());
		private static readonly bbLoc Loc_Button_Report = new bbLoc(a.nj.쯬쮤(), a.nj.쯬쮽(), bbLocalizationPriority.Required, a.nj.쯬쯥());
		private static readonly bbLoc Loc_Notice_Title = new bbLoc(a.nj.쯬쯤(), a.nj.쯛쮔(), bbLocalizationPriority.Required, a.nj.쯬쯌());
		private static readonly bbLoc Loc_Message_Update = new bbLoc(a.nj.쯬쯍(), a.nj.쯬쮊(), bbLocalizationPriority.Required, a.nj.쯬쯉());
		private static readonly bbLoc Loc_Message_Register = new bbLoc(a.nj.쯬쮃(), a.nj.쯬쮘(), bbLocalizationPriority.Required, a.nj.쯬쮼());
		private static readonly bbLoc Loc_Message_User = new bbLoc(a.nj.쯬쯯(), a.nj.쯬쮚(), bbLocalizationPriority.Required, a.nj.쯬쮎());
		private static readonly bbLoc Loc_Message_Downloading = new bbLoc(a.nj.쯬쯿(), a.nj.쯬쯧(), bbLocalizationPriority.Required, a.nj.쯬쮖());
		private static readonly bbLoc Loc_Message_Preparing = new bbLoc(a.nj.쯬쮪(), a.nj.쯬쮆(), bbLocalizationPriority.Required, a.nj.쯬쮏());
		private static readonly bbLoc Loc_Message_Error = new bbLoc(a.nj.쯬쯖(), a.nj.쯬쯈(), bbLocalizationPriority.Required, a.nj.쯬쮠());
		private static readonly bbLoc Loc_Message_IgnoreErrors = new bbLoc(a.nj.쯬쯲(), a.nj.쯬쯹(), bbLocalizationPriority.Required, a.nj.쯬쮧());
		private static readonly bbLoc Loc_Message_Evaluating = new bbLoc(a.nj.쯬쮋(), a.nj.쯬쯩(), bbLocalizationPriority.Required, a.nj.쯬쮐());
		private static readonly bbLoc Loc_Message_Updating = new bbLoc(a.nj.쯬쯗(), a.nj.쯬쯋(), bbLocalizationPriority.Required, a.nj.쯬쮭());
		private static readonly bbLoc Loc_Status_Description = new bbLoc(a.nj.쯬쮱(), a.nj.쯬쮕(), bbLocalizationPriority.Required, a.nj.쯬쯭());
		private static readonly bbLoc Loc_State_Normal = new bbLoc(a.nj.쯬쯃(), a.nj.쯬쯝(), bbLocalizationPriority.Required, a.nj.쯬쮟());
		private static readonly bbLoc Loc_DriverState_Empty = new bbLoc(a.nj.쯬쯡(), a.nj.쯬쯴(), bbLocalizationPriority.Required, a.nj.쯬쮞());
		private static readonly bbLoc Loc_VehicleState_Empty = new bbLoc(a.nj.쯬쮴(), a.nj.쯬쯁(), bbLocalizationPriority.Required, a.nj.쯬쯷());
		private static readonly bbLoc Loc_DriverState_NotDownloaded = new bbLoc(a.nj.쯬쯜(), a.nj.쯬쯂(), bbLocalizationPriority.Required, a.nj.쯬쯺());
		private static readonly bbLoc Loc_DriverState_NotDownloaded_Few = new bbLoc(a.nj.쯬쮵(), a.nj.쯬쮸(), bbLocalizationPriority.Required, a.nj.쯬쮾());
		private static readonly bbLoc Loc_DriverState_NotDownloaded_Many = new bbLoc(a.nj.쯬쮔(), a.nj.쯬쯆(), bbLocalizationPriority.Required, a.nj.쯬쯇());
		private static readonly bbLoc Loc_DriverState_Issues = new bbLoc(a.nj.쯬쯢(), a.nj.쯬쯐(), bbLocalizationPriority.Required, a.nj.쯬쮂());
		private static readonly bbLoc Loc_DriverState_Issues_Few = new bbLoc(a.nj.쯬쮙(), a.nj.쯬쯱(), bbLocalizationPriority.Required, a.nj.쯬쮛());
		private static readonly bbLoc Loc_DriverState_Issues_Many = new bbLoc(a.nj.쯬쮬(), a.nj.쯬쯊(), bbLocalizationPriority.Required, a.nj.쯬쮷());
		private static readonly bbLoc Loc_DriverState_ExpireSoon = new bbLoc(a.nj.쯬쮌(), a.nj.쯬쯓(), bbLocalizationPriority.Required, a.nj.쯬쮦());
		private static readonly bbLoc Loc_DriverState_ExpireSoon_Plural = new bbLoc(a.nj.쯬쯮(), a.nj.쯬쮶(), bbLocalizationPriority.Required, a.nj.쯬쮇());
		private static readonly bbLoc Loc_DriverState_Attention = new bbLoc(a.nj.쯬쯘(), a.nj.쯬쯄(), bbLocalizationPriority.Required, a.nj.쯬쯳());
		private static readonly bbLoc Loc_DriverState_Attention_Plural = new bbLoc(a.nj.쯬쮿(), a.nj.쯬쮥(), bbLocalizationPriority.Required, a.nj.쯬쯠());
		private static readonly bbLoc Loc_VehicleState_Attention = new bbLoc(a.nj.쯬쮒(), a.nj.쯬쯙(), bbLocalizationPriority.Required, a.nj.쯬쮁());
		private static readonly bbLoc Loc_VehicleState_Attention_Plural = new bbLoc(a.nj.쯬쯔(), a.nj.쮲쯒(), bbLocalizationPriority.Required, a.nj.쮲쯚());
		private static readonly bbLoc Loc_VehicleState_NotDownloaded = new bbLoc(a.nj.쮲쮉(), a.nj.쮲쯪(), bbLocalizationPriority.Required, a.nj.쮲쮜());
		private static readonly bbLoc Loc_VehicleState_NotDownloaded_Few = new bbLoc(a.nj.쮲쯛(), a.nj.쮲찀(), bbLocalizationPriority.Required, a.nj.쮲쮹());
		private static readonly bbLoc Loc_VehicleState_NotDownloaded_Many = new bbLoc(a.nj.쮲쮩(), a.nj.쮲쮢(), bbLocalizationPriority.Required, a.nj.쮲쯣());
		private static readonly bbLoc Loc_VehicleState_Issues = new bbLoc(a.nj.쮲쯦(), a.nj.쮲쯬(), bbLocalizationPriority.Required, a.nj.쮲쮲());
		private static readonly bbLoc Loc_VehicleState_Issues_Few = new bbLoc(a.nj.쮲쮝(), a.nj.쮲쯶(), bbLocalizationPriority.Required, a.nj.쮲쮯());
		private static readonly bbLoc Loc_VehicleState_Issues_Many = new bbLoc(a.nj.쮲쮮(), a.nj.쮲쯸(), bbLocalizationPriority.Required, a.nj.쮲쮨());
		private static readonly bbLoc Loc_VehicleState_CalibrationWarning = new bbLoc(a.nj.쮲쮫(), a.nj.쮲쯼(), bbLocalizationPriority.Required, a.nj.쮲쯻());
		private static readonly bbLoc Loc_VehicleState_CalibrationWarning_Few = new bbLoc(a.nj.쮲쯑(), a.nj.쮲쯰(), bbLocalizationPriority.Required, a.nj.쮲쮺());
		private static readonly bbLoc Loc_VehicleState_CalibrationWarning_Many = new bbLoc(a.nj.쮲쯏(), a.nj.쮲쮗(), bbLocalizationPriority.Required, a.nj.쮲쯞());
		/// <summary>
		/// Picks a text by count. A count of 1 uses Loc_One with no parameter. Counts from 2 to 4
		/// use Loc_Few, and every other value, including 0, negatives and 5 or more, uses Loc_Many.
		/// For example, 3 gives Loc_Few with "3", and 7 gives Loc_Many with "7".
		/// </summary>
		private static string GetStateString(int nCnt, bbLoc Loc_One, bbLoc Loc_Few, bbLoc Loc_Many)
		{
			if (nCnt == 1) return Loc_One.GetText();
			return GetStateString(nCnt is >= 2 and <= 4 ? Loc_Few : Loc_Many, nCnt);
		}
		/// <summary>
		/// Passes the count, converted with ToString, as the only text parameter to GetText.
		/// </summary>
		private static string GetStateString(bbLoc Loc_Base, int nCount) => Loc_Base.GetText( null, new() { bbLocParam.Text(nCount.ToString()) } );
		/// <summary>
		/// Holds every dashboard card, headers and bodies alike, so Update_Notices can hide all of
		/// them together when company registration is needed.
		/// </summary>
		private readonly List<uiObject> CardList_DashBoard = [];
		/// <summary>
		/// Holds the last dashboard time Animate has seen. A rebuild happens only when ShellApp
		/// reports a different value.
		/// </summary>
		private DateTime dtLastUpdate_DB = DateTime.MinValue;
		/// <summary>
		/// IsRecentError hides any error whose Time is not later than this value. It is set from
		/// the persisted ticks or by the ignore card.
		/// </summary>
		private DateTime dtErrorIgnoredUntil = DateTime.MinValue;
		/// <summary>
		/// Stores the ignore time as ticks. The default of 0 means nothing has been stored, and
		/// Load_ErrorIgnoredUntil then keeps the value at MinValue.
		/// </summary>
		private static readonly bbSetting<long> ErrorIgnoredUntilTicks = new bbSetting<long>(a.nj.쮲쮄(), 0L, a.nj.쮲쯫());
		/// <summary>
		/// This flag and the next stay null until the first successful check in Update_UserLogin.
		/// Update_Notices treats null the same as false.
		/// </summary>
		private bool? bNeedLogin = null;
		private bool? bNeedUserBind = null;
		public P0_Home(string? cName = default, uiStyle? oStyle = default) : base(cName, oStyle)
		{
			Setup_Cards();
		}
		/// <summary>
		/// Creates cards in the order error, notice, then dashboard. Error and notice cards start
		/// hidden until there is content for them. Update_UI runs first with the in-memory ignore
		/// time. The persisted time is then loaded without waiting, and that load calls Update_UI
		/// again so previously ignored errors disappear.
		/// </summary>
		private void Setup_Cards()
		{
			Set_Title(Loc_Page_Title);

			Card_Error_Header = ShellUI.Create_Card(this, out Text_Error_Title, a.nj.쮲());
			Text_Error_Title.Setup.ColorForeground(ShellUI.SkColor_Red);
			Card_Error = ShellUI.Create_Card(this);
			Card_Error_Header.IsVisible = false;
			Card_Error.IsVisible = false;

			Card_Notice_Header = ShellUI.Create_Card(this, out Text_Notice_Title, a.nj.쮲());
			Card_Notice = ShellUI.Create_Card(this);
			Card_Notice_Header.IsVisible = false;
			Card_Notice.IsVisible = false;

			CardList_DashBoard.Add(ShellUI.Create_Card(this, out Text_DashBoard_Title, a.nj.쮲()));
			Card_DashBoard_State = ShellUI.Create_Card(this);
			CardList_DashBoard.Add(Card_DashBoard_State);

			CardList_DashBoard.Add(ShellUI.Create_Card(this, out Text_DashBoard_Drivers, a.nj.쮲()));
			Card_DashBoard_DriverState = ShellUI.Create_Card(this);
			CardList_DashBoard.Add(Card_DashBoard_DriverState);

			CardList_DashBoard.Add(ShellUI.Create_Card(this, out Text_DashBoard_Vehicles, a.nj.쮲()));
			Card_DashBoard_VehicleState = ShellUI.Create_Card(this);
			CardList_DashBoard.Add(Card_DashBoard_VehicleState);

			// The hot-plug cards are skipped when the app is running in a browser.
			if (!OperatingSystem.IsBrowser())
			{
				CardList_DashBoard.Add(ShellUI.Create_Card(this, out Text_HotPlug_Dashboard, a.nj.쮲()));
				Card_HotPlug = ShellUI.Create_Card(this);
				CardList_DashBoard.Add(Card_HotPlug);
			}

			Update_UI();
			_ = Load_ErrorIgnoredUntil();
		}
		/// <summary>
		/// Adds the report tool button each time the page is selected. If GetT0() returns null,
		/// nothing is added.
		/// </summary>
		public override void Select(uiObject c)
		{
			GetT0()?.Add_ToolButton(Loc_Button_Report, Button_Report, null);
		}
		/// <summary>
		/// With a click action, the card becomes a button, and bPrimary and bArrow are passed to
		/// ShellUI in that order. Without one, it becomes plain text in oColor, and bArrow and
		/// bPrimary are ignored.
		/// </summary>
		private void Setup_Card(uiObject oCard, string sText, Action? onClick, bool bArrow = false, bool bPrimary = false, SKColor? oColor = default)
		{
			if (onClick != null)
			{
				ShellUI.Setup_Card(oCard, sText, cButton => onClick(), bPrimary, bArrow, false, false);
				return;
			}
			ShellUI.Setup_Card(oCard, sText, oColor, false);
		}
		/// <summary>
		/// Reads the stored ticks and treats them as UTC. A value of zero or less leaves
		/// dtErrorIgnoredUntil unchanged. Update_UI then runs again so the error filter uses the
		/// loaded time.
		/// </summary>
		private async Task Load_ErrorIgnoredUntil()
		{
			var nTicks = await ErrorIgnoredUntilTicks.GetValueAsync();
			if (nTicks > 0L)
			{
				dtErrorIgnoredUntil = new DateTime(nTicks, DateTimeKind.Utc);
			}
			Update_UI();
		}
		/// <summary>
		/// The title is always refreshed. The cards are rebuilt only once they exist, and notices
		/// are rebuilt too so their texts pick up the new language.
		/// </summary>
		protected override void OnUpdateLanguage()
		{
			Set_Title(Loc_Page_Title);
			if (Card_DashBoard_VehicleState is null) return;
			Update_UI();
			Update_Notices();
		}
		/// <summary>
		/// Runs every frame, but Update_UI is called only when the dashboard time differs from the
		/// last value seen.
		/// </summary>
		public override void Animate(uiAnimationContext ac)
		{
			base.Animate(ac);
			if (ShellApp.Get_DashBoardTime() != dtLastUpdate_DB)
			{
				dtLastUpdate_DB = ShellApp.Get_DashBoardTime();
				Update_UI();
			}
		}
		/// <summary>
		/// Marked async void, so callers do not wait for it. Any exception from either API call is
		/// swallowed and the flags keep their previous values.
		/// </summary>
		private async void Update_UserLogin()
		{
			if (GetAPI() is null) return;

			// 강제로 사용자 정보 + 업체 정보 입력을 요구
			try
			{
				var o = await GetAPI().CompanyLoad(new API_CompanyLoad_Request() { Token = GetToken() });
				var sName = o.Company?.Name ?? a.nj.쮲();
				// A company is treated as incomplete when its name is blank, equals one specific
				// stored value, or has no country code.
				var bNeedCompany = string.IsNullOrWhiteSpace(sName) || sName == a.nj.쯑쮗() || string.IsNullOrWhiteSpace(o.Company?.CountryCode);

				var o2 = await GetAPI().UserLoad(new API_UserLoad_Request() { Token = GetToken() });
				var bNeedUser = string.IsNullOrWhiteSpace(o2.User?.FullName);
				// The first successful check always differs from the initial nulls, so notices are
				// built at least once. After that, they are rebuilt only when either flag actually
				// changes.
				if (bNeedLogin != bNeedCompany || bNeedUserBind != bNeedUser)
				{
					bNeedLogin = bNeedCompany;
					bNeedUserBind = bNeedUser;
					Update_Notices();
				}
			}
			catch
			{
				// ignored
			}
		}
		/// <summary>
		/// The local bNeedLogin hides the field of the same name, and null counts as false.
		/// </summary>
		private void Update_Notices()
		{
			var bNeedLogin = this.bNeedLogin == true;
			var bNeedAnything = bNeedLogin || this.bNeedUserBind == true || ShellApp.IsUpdate_Exist();
			Text_Notice_Title.Setup.Text(Loc_Notice_Title.GetText());
			Card_Notice_Header.IsVisible = bNeedAnything;
			Card_Notice.IsVisible = bNeedAnything;
			// When company data is missing, every dashboard card is hidden, so only notices and
			// errors remain visible.
			foreach (var cobj in this.CardList_DashBoard) cobj.IsVisible = !bNeedLogin;

			// The notice card is cleared before entries are added so repeated calls do not pile up
			// entries. When company data is missing, only the register entry is shown and the
			// function returns early. Otherwise the user entry and the update entry can both
			// appear.
			Card_Notice.Clear();
			if (bNeedLogin)
			{
				Setup_Card(Card_Notice, Loc_Message_Register.GetText(), Card_Company, true);
				Card_Notice_Header.Invalidate_Layout();
				return;
			}
			if (this.bNeedUserBind == true)
			{
				Setup_Card(Card_Notice, Loc_Message_User.GetText(), Card_User, true);
			}
			if (ShellApp.IsUpdate_Exist())
			{
				// Builds the update text from the loaded update's version and formatted file size.
				var pResult = ShellApp.LoadedUpdateInfo;
				var sDescription = Loc_Message_Update.GetText( null, new() {
					bbLocParam.Text(pResult.Version.ToString()), bbLocParam.Text(ShellUpdate.FileSizeToText(pResult.FileSize)) } );
				Setup_Card(Card_Notice, sDescription, Card_Update, true);
			}
			Card_Notice_Header.Invalidate_Layout();
		}
		/// <summary>
		/// Rebuilds all dashboard cards from the current dashboard data, with archived drivers and
		/// vehicles excluded. It also starts Update_UserLogin, so every dashboard change triggers
		/// both API calls.
		/// </summary>
		private void Update_UI()
		{
			if (Card_DashBoard_VehicleState is null) return;
			Update_UserLogin();

			var oDash = Get_DashBoard();
			var lDrivers = oDash?.Drivers?.Where(x => !x.Archived).ToList();
			var lVehicles = oDash?.Vehicles?.Where(x => !x.Archived).ToList();
			var oLicense = oDash?.License;
			Text_DashBoard_Title.Setup.Text(Loc_DashBoard_Title.GetText());

			// With no license, or an unlimited one (MaxDrivers equal to int.MaxValue), the text
			// shows the count of non-archived drivers. Otherwise it shows DriversInDb and
			// MaxDrivers joined by a separator. For example, 7 drivers and a limit of 10 gives 7,
			// the separator, then 10.
			var sDrivers = (oLicense is null || oLicense.MaxDrivers == int.MaxValue)
				? $"{lDrivers?.Count ?? 0}"
				: $"{oLicense.DriversInDb}{a.nj.쯪쯮()}{oLicense.MaxDrivers}";
			Text_DashBoard_Drivers.Setup.Text(string.Concat(Loc_DashBoard_Drivers.GetText(), a.nj.찀쯹(), sDrivers, a.nj.쯊()));

			// Same rule as for drivers, using the vehicle limits.
			var sVehicles = (oLicense is null || oLicense.MaxVehicles == int.MaxValue)
				? $"{lVehicles?.Count ?? 0}"
				: $"{oLicense.VehiclesInDb}{a.nj.쯪쯮()}{oLicense.MaxVehicles}";
			Text_DashBoard_Vehicles.Setup.Text(string.Concat(Loc_DashBoard_Vehicles.GetText(), a.nj.찀쯹(), sVehicles, a.nj.쯊()));

			var oStatus = oDash?.Status;
			// The status card always begins with the clickable description. A blue progress line
			// is added while files are being prepared or loaded, and a positive FilesToLoad count
			// takes precedence over the preparing text.
			Card_DashBoard_State.Clear();
			Setup_Card(Card_DashBoard_State, Loc_Status_Description.GetText(), Card_Status, false, true);
			if (oStatus is not null)
			{
				if (oStatus.PreparingFiles || oStatus.FilesToLoad > 0)
				{
					var s = oStatus.FilesToLoad > 0 ? GetStateString(Loc_Message_Downloading, oStatus.FilesToLoad) : Loc_Message_Preparing.GetText();
					Setup_Card(Card_DashBoard_State, s, null, false, false, ShellUI.SkColor_Blue_Secondary);
				}
			}

			// Keeps only Error-type messages newer than the ignore time, newest first. Header
			// visibility and layout change only when the presence of errors changes.
			var lErrors = oDash?.Messages?.Where(IsRecentError).OrderByDescending(x => x.Time).ToList();
			var bErrors = lErrors != null && lErrors.Count > 0;
			if (Card_Error_Header.IsVisible != bErrors)
			{
				Card_Error_Header.IsVisible = bErrors;
				Card_Error.IsVisible = bErrors;
				Invalidate_Layout();
			}
			Card_Error.Clear();
			if (bErrors)
			{
				// The title shows the total error count, but only the first five messages are
				// listed.
				Text_Error_Title.Setup.Text(GetStateString(Loc_Message_Error, lErrors.Count));
				foreach (var cMsg in lErrors.Take(5))
				{
					Card_Error.Add<uiText>(c => c.Setup
						.Layout_Dock_Top(uiAlign.Stretch)
						.Width_Content()
						.Height_Content()
						.Text(cMsg.Text)
						.ColorForeground(SKColors.Red)
						.FontBold()
						.Padding(a.nj.쮢쯟()));
				}
				// Because the list is sorted newest first, index 0 holds the latest time. Ignoring
				// at that time hides every listed error while letting later ones show. The setting
				// is written without waiting, and the page is rebuilt right away.
				var dtLatest = lErrors[0].Time;
				Setup_Card(Card_Error, Loc_Message_IgnoreErrors.GetText(), () => {
					dtErrorIgnoredUntil = dtLatest;
					ErrorIgnoredUntilTicks.SetValueAsync(dtLatest.Ticks);
					Update_UI();
				});
			}

			Card_DashBoard_DriverState.Clear();
			// The driver card is busy while an update runs or drivers await evaluation. A positive
			// evaluation count is shown instead of the updating text.
			var bBusy = oStatus is not null && (oStatus.UpdateInProgress || oStatus.DriversToEvaluate > 0);
			if (bBusy)
			{
				var s = oStatus.DriversToEvaluate > 0 ? GetStateString(Loc_Message_Evaluating, oStatus.DriversToEvaluate) : Loc_Message_Updating.GetText();
				Setup_Card(Card_DashBoard_DriverState, s, null, false, false, ShellUI.SkColor_Blue_Secondary);
			}
			if (lDrivers is null || lDrivers.Count == 0)
			{
				// While busy, the empty-drivers entry is suppressed, so only the progress line
				// appears.
				if (!bBusy)
				{
					Setup_Card(Card_DashBoard_DriverState, Loc_DriverState_Empty.GetText(), Card_NoDrivers, true);
				}
			}
			else
			{
				// The four counts are independent, so one driver can be counted in several of
				// them. Each non-zero count adds its own entry, in the order they appear here.
				var nNotDown_Driver = lDrivers.Count(IsDriverDownloadOverdue);
				var nIssues_Driver = lDrivers.Count(x => DriverCheck.CountInfringements(x) > 0 || DriverCheck.CountWarnings(x) > 0);
				var nExpire_Driver = lDrivers.Count(IsDriverCardExpiring);
				var nAttention_Driver = lDrivers.Count(DriverCheck.NeedsAttention);
				if (nNotDown_Driver > 0)
				{
					var sTitle = GetStateString(nNotDown_Driver, Loc_DriverState_NotDownloaded, Loc_DriverState_NotDownloaded_Few, Loc_DriverState_NotDownloaded_Many);
					Setup_Card(Card_DashBoard_DriverState, sTitle, Card_DriverDownload, true);
				}
				if (nIssues_Driver > 0)
				{
					var sTitle = GetStateString(nIssues_Driver, Loc_DriverState_Issues, Loc_DriverState_Issues_Few, Loc_DriverState_Issues_Many);
					Setup_Card(Card_DashBoard_DriverState, sTitle, Card_DriverIssues, true);
				}
				if (nExpire_Driver > 0)
				{
					// Expiry and attention texts have only singular and plural forms. For example,
					// 2 expiring cards gives the plural text with "2".
					var sTitle = nExpire_Driver == 1 ? Loc_DriverState_ExpireSoon.GetText() : GetStateString(Loc_DriverState_ExpireSoon_Plural, nExpire_Driver);
					Setup_Card(Card_DashBoard_DriverState, sTitle, Card_DriverExpiry, true);
				}
				if (nAttention_Driver > 0)
				{
					var sTitle = nAttention_Driver == 1 ? Loc_DriverState_Attention.GetText() : GetStateString(Loc_DriverState_Attention_Plural, nAttention_Driver);
					Setup_Card(Card_DashBoard_DriverState, sTitle, Card_DriverAttention, true);
				}
				// The normal text appears only when all four counts are zero and no update or
				// evaluation is running.
				if (nNotDown_Driver == 0 && nIssues_Driver == 0 && nExpire_Driver == 0 && nAttention_Driver == 0 && !bBusy)
				{
					Setup_Card(Card_DashBoard_DriverState, Loc_State_Normal.GetText(), null);
				}
			}

			Card_DashBoard_VehicleState.Clear();
			// Vehicles have no busy check, so an empty list always shows the empty-vehicles entry.
			if (lVehicles is null || lVehicles.Count == 0)
			{
				Setup_Card(Card_DashBoard_VehicleState, Loc_VehicleState_Empty.GetText(), Card_NoVehicles, true);
			}
			else
			{
				var nNotDown_Vehicle = lVehicles.Count(IsVehicleDownloadOverdue);
				var nCalibration_Vehicle = lVehicles.Count(IsCalibrationDue);
				var nIssues_Vehicle = lVehicles.Count(x => VehicleCheck.CountEvents(x) > 0);
				var nAttention_Vehicle = lVehicles.Count(VehicleCheck.NeedsAttention);
				// The entries are added in the order not downloaded, issues, calibration,
				// attention. This differs from the order in which the counts are computed.
				if (nNotDown_Vehicle > 0)
				{
					var sTitle = GetStateString(nNotDown_Vehicle, Loc_VehicleState_NotDownloaded, Loc_VehicleState_NotDownloaded_Few, Loc_VehicleState_NotDownloaded_Many);
					Setup_Card(Card_DashBoard_VehicleState, sTitle, Card_VehicleDownload, true);
				}
				if (nIssues_Vehicle > 0)
				{
					var sTitle = GetStateString(nIssues_Vehicle, Loc_VehicleState_Issues, Loc_VehicleState_Issues_Few, Loc_VehicleState_Issues_Many);
					Setup_Card(Card_DashBoard_VehicleState, sTitle, Card_VehicleIssues, true);
				}
				if (nCalibration_Vehicle > 0)
				{
					var sTitle = GetStateString(nCalibration_Vehicle, Loc_VehicleState_CalibrationWarning, Loc_VehicleState_CalibrationWarning_Few, Loc_VehicleState_CalibrationWarning_Many);
					Setup_Card(Card_DashBoard_VehicleState, sTitle, Card_VehicleCalibration, true);
				}
				if (nAttention_Vehicle > 0)
				{
					var sTitle = nAttention_Vehicle == 1 ? Loc_VehicleState_Attention.GetText() : GetStateString(Loc_VehicleState_Attention_Plural, nAttention_Vehicle);
					Setup_Card(Card_DashBoard_VehicleState, sTitle, Card_VehicleAttention, true);
				}
				if (nNotDown_Vehicle == 0 && nIssues_Vehicle == 0 && nCalibration_Vehicle == 0 && nAttention_Vehicle == 0)
				{
					Setup_Card(Card_DashBoard_VehicleState, Loc_State_Normal.GetText(), null);
				}
			}

			// The hot-plug card is cleared and refilled on every update so its texts follow the
			// current language.
			if (Card_HotPlug is not null)
			{
				Text_HotPlug_Dashboard?.Setup.Text(Loc_HotPlug_Dashboard.GetText());
				Card_HotPlug.Clear();
				Setup_Card(Card_HotPlug, Loc_HotPlug_Open.GetText(), Card_HotPlug_Open, false, true);
			}
		}
		/// <summary>
		/// Inactive drivers are never overdue, and a driver with no recorded card download always
		/// is. Otherwise the check uses a strict greater-than on days. For example, with a setting
		/// of 28, a download 30 days ago counts as overdue, while one exactly 28 days ago does not.
		/// </summary>
		private static bool IsDriverDownloadOverdue(DashBoardDriver c)
		{
			if (DriverCheck.IsInactive(c)) return false;
			var dtLast = c.EvaluationOverview?.LastCardDownload ?? DateTime.MinValue;
			if (dtLast == DateTime.MinValue) return true;
			return (DateTime.UtcNow - dtLast).TotalDays > ShellApp.Get_Settings().CardDownloadErrorDays;
		}
		/// <summary>
		/// With no expiry date, no warning is given. Already expired cards also count, since their
		/// negative day count is below the threshold. For example, with a threshold of 30, an
		/// expiry 10 days ahead counts, and so does one 5 days past.
		/// </summary>
		private static bool IsDriverCardExpiring(DashBoardDriver c)
		{
			if (DriverCheck.IsInactive(c)) return false;
			var dtExpiry = c.EvaluationOverview?.CardExpiry ?? DateTime.MinValue;
			if (dtExpiry == DateTime.MinValue) return false;
			return (dtExpiry - DateTime.UtcNow).TotalDays <= ShellApp.Get_Settings().CardExpiryWarnDays;
		}
		/// <summary>
		/// Unlike the driver check, vehicles are not filtered by activity. A vehicle with no
		/// recorded download is always overdue.
		/// </summary>
		private static bool IsVehicleDownloadOverdue(DashBoardVehicle c)
		{
			var dtLast = c.EvaluationOverview?.LastVehicleDownload ?? DateTime.MinValue;
			if (dtLast == DateTime.MinValue) return true;
			return (DateTime.UtcNow - dtLast).TotalDays > ShellApp.Get_Settings().VehicleDownloadErrorDays;
		}
		/// <summary>
		/// With no next calibration date, no warning is given. Past-due dates count, since their
		/// negative day count is at or below the threshold.
		/// </summary>
		private static bool IsCalibrationDue(DashBoardVehicle c)
		{
			var dtNext = c.EvaluationOverview?.NextCalibrationDate ?? DateTime.MinValue;
			if (dtNext == DateTime.MinValue) return false;
			return (dtNext - DateTime.UtcNow).TotalDays <= ShellApp.Get_Settings().CalibrationWarnDays;
		}
		/// <summary>
		/// Creates a report from the factory by a fixed key. It stops if no report or T0 is
		/// available, and otherwise waits for the report to open.
		/// </summary>
		private async void Button_Report(uiButton cButton)
		{
			var rep = rep_Factory.Create(a.nj.쯞쯱());
			if (rep is null || GetT0() is null) return;
			await GetT0().Open_Report(rep.GetReportInfo(null));
		}
		private void Card_Company()
		{
			GetT0()?.Open_CompanyEdit();
		}
		private void Card_User()
		{
			GetT0()?.Open_UserEdit();
		}
		private void Card_Update()
		{
			ShellUpdate.Popup_UpdateInfo(this);
		}
		/// <summary>
		/// The status card, the empty-drivers card and the empty-vehicles card all open the same
		/// download page.
		/// </summary>
		private void Card_Status()
		{
			GetT0()?.Open_Download();
		}
		/// <summary>
		/// The comparison is strict, so an error logged exactly at the ignore time stays hidden.
		/// </summary>
		private bool IsRecentError(LogMessage c) => (c.Type == MessageType.Error) && (c.Time > dtErrorIgnoredUntil);
		private void Card_NoDrivers()
		{
			GetT0()?.Open_Download();
		}
		private void Card_DriverDownload()
		{
			GetT0()?.Open_DriverDownloads();
		}
		private void Card_DriverIssues()
		{
			GetT0()?.Open_DriverInfringements();
		}
		private void Card_DriverExpiry()
		{
			GetT0()?.Open_DriverCardExpiry();
		}
		private void Card_DriverAttention()
		{
			GetT0()?.Open_DriverWarnings();
		}
		private void Card_NoVehicles()
		{
			GetT0()?.Open_Download();
		}
		private void Card_VehicleDownload()
		{
			GetT0()?.Open_VehicleDownloads();
		}
		private void Card_VehicleIssues()
		{
			GetT0()?.Open_VehicleEvents();
		}
		private void Card_VehicleCalibration()
		{
			GetT0()?.Open_VehicleCalibration();
		}
		private void Card_VehicleAttention()
		{
			GetT0()?.Open_VehicleWarnings();
		}
		private void Card_HotPlug_Open()
		{
			GetT0()?.Open_HotPlug();
		}
	}
}
