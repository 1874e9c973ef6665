/*
 * Shows a modal dialog for one vehicle view model that lets the user flip two download settings
 * and compose a manual card download request. The two tool buttons call toggle methods on the view
 * model and then re-read its flags to refresh their own captions. The days field and five switches
 * are read only when the request button is pressed. The request is then built and stored on the
 * view model's Request object, which is how the result leaves the dialog. Captions of the tool
 * buttons are set only once Initialize runs, since they are created without text.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.Core.Services.DBRIII;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorvaBex.Windows
{
    internal class uiMessage_DriverCard : uiDialog_Window
    {
        #region Locales

        /// <summary>
        /// Load card.
        /// </summary>
        private static readonly bbLoc Loc_Text01 = new bbLoc(0x0cca, 0xe929);

        /// <summary>
        /// Manual download from the vehicle.
        /// </summary>
        private static readonly bbLoc Loc_Text02 = new bbLoc(0x1c6e, 0x6330);

        /// <summary>
        /// Ignore data loses (continue with fragments).
        /// </summary>
        private static readonly bbLoc Loc_Text03 = new bbLoc(0xff75, 0x94f3);

        /// <summary>
        /// Prohibit data losses (error message).
        /// </summary>
        private static readonly bbLoc Loc_Text04 = new bbLoc(0xa876, 0x390b);

        /// <summary>
        /// cards from the vehicle RZ:
        /// </summary>
        private static readonly bbLoc Loc_Text11 = new bbLoc(0x0cca, 0x1ecc);

        /// <summary>
        /// Input parameters for manual cards readings.
        /// </summary>
        private static readonly bbLoc Loc_Text12 = new bbLoc(0x7e0c, 0x2ccf);

        /// <summary>
        /// Number of history days of data that will be requested:
        /// </summary>
        private static readonly bbLoc Loc_Text13 = new bbLoc(0x8d82, 0x0622);

        /// <summary>
        /// events and failures
        /// </summary>
        private static readonly bbLoc Loc_Text14 = new bbLoc(0x9243, 0x684c);

        /// <summary>
        /// Technical data - operation, parameter and status changes
        /// </summary>
        private static readonly bbLoc Loc_Text15 = new bbLoc(0x8e3d, 0x672a);

        /// <summary>
        /// Speed with detailed resolution (1-second interval)
        /// </summary>
        private static readonly bbLoc Loc_Text16 = new bbLoc(0x3a34, 0xb6cc);

        /// <summary>
        /// Data from the card in slot 1
        /// </summary>
        private static readonly bbLoc Loc_Text17 = new bbLoc(0xa850, 0x44e8);

        /// <summary>
        /// Data from the card in slot 2
        /// </summary>
        private static readonly bbLoc Loc_Text18 = new bbLoc(0x01e2, 0x10a8);

        private static readonly bbLoc Loc_Text19 = new bbLoc(0x0000, 0x0000);

        private static readonly bbLoc Loc_Text20 = new bbLoc(0x0000, 0x0000);

        private static readonly bbLoc Loc_Text21 = new bbLoc(0x0000, 0x0000);

        private static readonly bbLoc Loc_Text22 = new bbLoc(0x0000, 0x0000);
        #endregion Locales
        /// <summary>
        /// Vehicle view model supplied by the caller; every toggle and the built request act on
        /// this same instance.
        /// </summary>
        private readonly bbDBRIIIVozidlo_ths ViewModel;
        private uiButton Button_Ignore;
        private uiButton Button_Prohibit;
        private uiControlNumber Input_Days;
        private uiControlSwitch Switch_EventsAndFaults;
        private uiControlSwitch Switch_TechnicalData;
        private uiControlSwitch Switch_DetailedSpeed;
        private uiControlSwitch Switch_CardSlot1;
        private uiControlSwitch Switch_CardSlot2;

        public uiMessage_DriverCard(bbDBRIIIVozidlo_ths vm) : base()
        {
            #region Initialize Window

            ViewModel = vm;

            // The window caption is the localized text with the vehicle's RZ value passed in as
            // its text parameter.
            Setup
                .Caption(Loc_Text11.GetText(null, new List<bbLocParam>() { bbLocParam.Text(vm.RZ) }));

            Content.Add(

                //label
                delegate (uiText c)
                {
                    c.Setup
                        .Layout_Flow(null, null, true, true)
                        .Text(Loc_Text12)
                        .FontBold();
                });

            Content.Add(

                //toolboxes
                delegate (uiObject c)
                {
                    c.Setup
                        .Layout_Flow(null, null, true, true)
                        .Width_Fit()
                        .Height_Content()
                        .Spacing(App.Setup.Style.Spacing);

                    // Both buttons are created here without a caption; OnRobo_Actualize fills
                    // their captions from the view model's flags.
                    Button_Ignore = c.Add<uiButton>(delegate (uiButton c)
                    {
                        c.Setup
                        .Layout_Flow(null, null, false, false)
                        .Width_Content()
                        .OnClick(CLICK_Ignore);
                    });

                    Button_Prohibit = c.Add<uiButton>(delegate (uiButton c)
                    {
                        c.Setup
                        .Layout_Flow(null, null, false, false)
                        .Width_Content()
                        .OnClick(CLICK_Prohibit);
                    });
                });

            Content.Add(

                //label
                delegate (uiText c)
                {
                    c.Setup
                        .Layout_Flow(null, null, true, true)
                        .Text(Loc_Text19)
                        .FontBold()
                        .Margin(App.Setup.Style.Margin);
                });

            Content.Add(

                //input number
                delegate (uiControlNumber c)
                {
                    // 365 is the upper bound of the input; CLICK_Accept clamps to the same limit
                    // again.
                    int defaultDays = 365;
                    this.Input_Days = c;
                    c.Setup
                    .Caption(Loc_Text13)
                    .Value(0)
                    .Range(0, defaultDays);
                });

            Content.Add(

                //input switch
                delegate (uiControlSwitch c)
                {
                    this.Switch_EventsAndFaults = c;

                    c.Setup
                        .Caption(Loc_Text14);
                });
            Content.Add(

                //input switch
                delegate (uiControlSwitch c)
                {
                    this.Switch_TechnicalData = c;

                    c.Setup
                        .Caption(Loc_Text15);
                });
            Content.Add(

                //input switch
                delegate (uiControlSwitch c)
                {
                    this.Switch_DetailedSpeed = c;

                    c.Setup
                        .Caption(Loc_Text16);
                });
            Content.Add(

                //input switch
                delegate (uiControlSwitch c)
                {
                    this.Switch_CardSlot1 = c;

                    c.Setup
                        .Caption(Loc_Text17);
                });

            Content.Add(

                //input switch
                delegate (uiControlSwitch c)
                {
                    this.Switch_CardSlot2 = c;

                    c.Setup
                        .Caption(Loc_Text18);
                });

            // The first dialog button closes the dialog without touching the request; the second
            // builds and stores a manual request before closing.
            Setup
                .Button((string)Loc_Text21, null, CLICK_Ok)
                .Button((string)Loc_Text22, null, CLICK_Request);

            #endregion Initialize Window
        }

        public override void Initialize()
        {
            base.Initialize();

            // Runs after base initialization so the tool buttons exist before their captions are
            // set from the view model.
            OnRobo_Actualize();
        }

        /// <summary>
        /// Re-reads the view model's state and picks each button's caption from it; it must be
        /// called after every toggle, or the captions would show the old state.
        /// </summary>
        private void OnRobo_Actualize()
        {
            // When PROTOCOL_T0_T1 is 0 this button shows Loc_Text04, and for any other value it
            // shows Loc_Text03.
            Button_Ignore?.Setup.Caption(ViewModel.PROTOCOL_T0_T1 == 0 ? Loc_Text04.GetText() : Loc_Text03.GetText());
            // When DRIVERCARD_IGNORE is true this button shows Loc_Text02, otherwise Loc_Text01.
            Button_Prohibit?.Setup.Caption(ViewModel.DRIVERCARD_IGNORE ? Loc_Text02.GetText() : Loc_Text01.GetText());
        }

        /// <summary>
        /// Async void because it is a click handler that awaits the error dialog; if SwitchProtocol
        /// throws, the captions are not refreshed and the error is shown instead.
        /// </summary>
        private async void CLICK_Ignore(uiButton c)
        {
            try
            {
                ViewModel.SwitchProtocol();
                OnRobo_Actualize();
            }
            catch (Exception errorException)
            {
                await uiDialog_Error.Show(errorException, null);
            }
        }

        /// <summary>
        /// Same flow as CLICK_Ignore, but it toggles the driver card ignore flag on the view model.
        /// </summary>
        private async void CLICK_Prohibit(uiButton c)
        {
            try
            {
                ViewModel.SwitchDrivercardIgnore();
                OnRobo_Actualize();
            }
            catch (Exception errorException)
            {
                await uiDialog_Error.Show(errorException, null);
            }
        }

        /// <summary>
        /// Creates a fresh dialog for the given view model and waits until the owner's modal dialog
        /// closes.
        /// </summary>
        public static async Task Show(uiObject owner, bbDBRIIIVozidlo_ths vm)
        {
            uiMessage_DriverCard dialog = new uiMessage_DriverCard(vm);
            await owner.ShowDialog(dialog);
        }

        /// <summary>
        /// Turns the inputs into a bbDBRIIIManualDownloadRequest and attaches it to the view model;
        /// if any step throws, the error is shown and the dialog stays open because Accept is not
        /// reached.
        /// </summary>
        private async void CLICK_Accept(uiButton c)
        {
            try
            {
                // An empty input counts as 0 days; the value is then clamped to 0..365 even though
                // the control already has that range.
                int num = (int)(this.Input_Days.Value ?? 0);
                if (num < 0)
                {
                    num = 0;
                }
                if (num > 365)
                {
                    num = 365;
                }
                bbDBRIIIManualDownloadRequest bbDBRIIIManualDownloadRequest = new bbDBRIIIManualDownloadRequest();
                // With 0 days, DayStart and DayEnd are left as the new request object had them.
                if (num > 0)
                {
                    // The range is in UTC days and covers num whole days ending today. For
                    // example, num = 7 gives DayStart = today minus 6 days and DayEnd = tomorrow
                    // at midnight, and num = 1 gives today only.
                    bbDBRIIIManualDownloadRequest.DayStart = DateTime.UtcNow.Date.AddDays((double)(-(double)num + 1));
                    bbDBRIIIManualDownloadRequest.DayEnd = DateTime.UtcNow.Date.AddDays(1.0);
                }
                // Each switch state is copied as-is into the matching request flag.
                bbDBRIIIManualDownloadRequest.EventsAndFaults = this.Switch_EventsAndFaults.IsChecked;
                bbDBRIIIManualDownloadRequest.TechnicalData = this.Switch_TechnicalData.IsChecked;
                bbDBRIIIManualDownloadRequest.DetailedSpeed = this.Switch_DetailedSpeed.IsChecked;
                bbDBRIIIManualDownloadRequest.CardSlot1 = this.Switch_CardSlot1.IsChecked;
                bbDBRIIIManualDownloadRequest.CardSlot2 = this.Switch_CardSlot2.IsChecked;
                // Replaces any request already stored on the view model's Request object.
                this.ViewModel.Request.ManualRequest = bbDBRIIIManualDownloadRequest;
                // The message is awaited first, so the dialog closes only after the user dismisses
                // it.
                await uiDialog_Message.Show(this, Loc_Text20.GetText(), null);
                base.DialogResult.Accept();
            }
            catch (Exception ex)
            {
                Exception errorException = ex;
                await uiDialog_Error.Show(errorException, null);
            }
        }

        /// <summary>
        /// Accepts and closes without reading the inputs, so no manual request is stored.
        /// </summary>
        private void CLICK_Ok(uiButton c)
        {
            base.DialogResult.Accept();
        }

        private void CLICK_Request(uiButton c)
        {
            // Delegates to CLICK_Accept with no button; that method does not use its argument.
            this.CLICK_Accept(null);
        }
    }
}
