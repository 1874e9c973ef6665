/*
 * Shows one vehicle's registration and identification numbers read-only and lets the user edit
 * three UTC dates held in its VehicleDocuments. The constructor builds every control, so the
 * caller only needs to call Load. Load fills the fields from the passed DashBoardVehicle at once
 * and then starts an asynchronous VehicleLoad that overwrites the dates when it returns a vehicle.
 * Save sends the three dates with VehicleDocumentsSave, then sets the window result, commits,
 * reloads the dashboard and closes. The vehicleIdentity field ties these steps together: it stays
 * null until Load runs, and while it is null the reload and save steps do nothing.
 */
using System;
using System.Collections.Generic;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.App.Dialog;

internal class bbDialog_VehicleEvalDocuments : bbDialog
  {
        /// <summary>
        /// Static, so all instances of the dialog share one set of localized texts.
        /// </summary>
        private static readonly bbLoc titleLoc = new bbLoc("(unreadable-01a)", "(unreadable-01b)", bbLocalizationPriority.syslog, "(unreadable-01c)");
        private static readonly bbLoc vehicleLoc = new bbLoc("(unreadable-02a)", "(unreadable-02b)", bbLocalizationPriority.syslog, "(unreadable-02c)");
        private static readonly bbLoc registrationNumberLoc = new bbLoc("(unreadable-03a)", "(unreadable-03b)", bbLocalizationPriority.syslog, "(unreadable-03c)");
        private static readonly bbLoc identificationNumberLoc = new bbLoc("(unreadable-04a)", "(unreadable-04b)", bbLocalizationPriority.syslog, "(unreadable-04c)");
        private static readonly bbLoc documentsLoc = new bbLoc("(unreadable-05a)", "(unreadable-05b)", bbLocalizationPriority.syslog, "(unreadable-05c)");
        private static readonly bbLoc documentsHintLoc = new bbLoc("(unreadable-06a)", "(unreadable-06b)", bbLocalizationPriority.syslog, "(unreadable-06c)");
        private static readonly bbLoc inspectionLoc = new bbLoc("(unreadable-07a)", "(unreadable-07b)", bbLocalizationPriority.syslog, "(unreadable-07c)");
        private static readonly bbLoc emissionLoc = new bbLoc("(unreadable-08a)", "(unreadable-08b)", bbLocalizationPriority.syslog, "(unreadable-08c)");
        private static readonly bbLoc serviceLoc = new bbLoc("(unreadable-09a)", "(unreadable-09b)", bbLocalizationPriority.syslog, "(unreadable-09c)");
        private static readonly bbLoc validUntilHintLoc = new bbLoc("(unreadable-10a)", "(unreadable-10b)", bbLocalizationPriority.syslog, "(unreadable-10c)");
        private static readonly bbLoc serviceDateHintLoc = new bbLoc("(unreadable-11a)", "(unreadable-11b)", bbLocalizationPriority.syslog, "(unreadable-11c)");
        private static readonly bbLoc closeLoc = new bbLoc("(unreadable-12a)", "(unreadable-12b)", bbLocalizationPriority.syslog, "(unreadable-12c)");
        private static readonly bbLoc saveLoc = new bbLoc("(unreadable-13a)", "(unreadable-13b)", bbLocalizationPriority.syslog, "(unreadable-13c)");
        private static readonly bbLoc savingLoc = new bbLoc("(unreadable-14a)", "(unreadable-14b)", bbLocalizationPriority.syslog, "(unreadable-14c)");
        private static readonly bbLoc saveErrorLoc = new bbLoc("(unreadable-15a)", "(unreadable-15b)", bbLocalizationPriority.syslog, "(unreadable-15c)");
        private uiControlText registrationNumberControl;
        private uiControlText identificationNumberControl;
        private uiControlDateTime inspectionControl;
        private uiControlDateTime emissionControl;
        private uiControlDateTime serviceControl;
        private bbDialogBuilder builder;
        /// <summary>
        /// Set only by Load. Null means no vehicle is loaded, which makes ReloadDocuments and
        /// SaveClicked return early and makes RefreshTitle show the generic title.
        /// </summary>
        private string vehicleIdentity;

    public bbDialog_VehicleEvalDocuments(string dlabel = null, uiStyle dstyle = null)
      : base(dlabel, dstyle)
    {
      // Runs in the constructor because Load and ShowDocuments use the controls without null
      // checks.
      this.Build();
    }

    private void Build()
    {
            SetTitle(( string ) titleLoc);
            builder = new bbDialogBuilder(this);
            bbDialogBuilderPanel dbuilderPanel = builder.AddPanel(vehicleLoc, null, false, false);
            registrationNumberControl = dbuilderPanel.Add<uiControlText>(registrationNumberLoc, delegate(uiControlText ditem)
            {
                ditem.Setup.IsReadOnly(true);
            });
            identificationNumberControl = dbuilderPanel.Add<uiControlText>(identificationNumberLoc, delegate(uiControlText ditem)
            {
                ditem.Setup.IsReadOnly(true);
            });
            // The second panel holds the three editable dates. The inspection and emission dates
            // share one hint, and the service date has its own.
            bbDialogBuilderPanel dbuilderPanel1 = builder.AddPanel(documentsLoc, documentsHintLoc, false, false);
            inspectionControl = AddDate(dbuilderPanel1, inspectionLoc, validUntilHintLoc);
            emissionControl = AddDate(dbuilderPanel1, emissionLoc, validUntilHintLoc);
            serviceControl = AddDate(dbuilderPanel1, serviceLoc, serviceDateHintLoc);
            builder.AddButton(closeLoc, CloseClicked, "(unreadable-16)");
            builder.AddButton(saveLoc, SaveClicked, "(unreadable-17)");
        }

    private static uiControlDateTime AddDate(
      bbDialogBuilderPanel dpanel,
      bbLoc dlabel,
      bbLoc dhint)
    {
            // The controls work with UTC values, and SaveClicked copies those values unchanged
            // into the request.
            uiControlDateTime dcontrol = dpanel.Add<uiControlDateTime>(dlabel, ditem => ditem.Setup.IsUtcValue(true));
            // The callback gets the localized hint text and uses it as the field hint. It also
            // builds the calendar caption as the label text, a fixed separator and then that same
            // hint text.
            dcontrol.LocBind(dhint, dtext => dcontrol.Setup.Hint(dtext).CalendarCaption(dlabel.GetText() + "(unreadable-18)" + dtext));
            return dcontrol;
        }

    public void Load(DashBoardVehicle dvehicle)
    {
            // Stored before the reload starts, because ReloadDocuments needs it to build its
            // request.
            vehicleIdentity = dvehicle.Identity;
            SetTitle(dvehicle.Identification?.VehicleRegistrationNumber ?? vehicleLoc.GetText());
            registrationNumberControl.Value = dvehicle.Identification?.VehicleRegistrationNumber ?? "(unreadable-19)";
            // Falls back to Identity when there is no identification data. For example, if
            // Identification is null, this field shows the raw identity.
            identificationNumberControl.Value = dvehicle.Identification?.VehicleIdentificationNumber ?? dvehicle.Identity;
            // The passed documents appear at once. The fetch runs as async void, so Load returns
            // before it finishes, and any dates changed in the meantime are replaced by the
            // fetched ones.
            ShowDocuments(dvehicle.Documents);
            ReloadDocuments();
        }

    private void ShowDocuments(VehicleDocuments ddocuments)
    {
            // A null documents object clears all three date fields.
            inspectionControl.Value = ddocuments?.StkValidUntil;
            emissionControl.Value = ddocuments?.EmissionValidUntil;
            serviceControl.Value = ddocuments?.ServiceDate;
            Invalidate(0, false, false);
        }

    private async void ReloadDocuments()
    {
            if (vehicleIdentity == null || Api() == null)
                return;
            // Any exception is swallowed, so the dates from the passed vehicle stay on screen.
            try
            {
                API_VehicleLoad_Response dresponse = await Api().VehicleLoad(new API_VehicleLoad_Request
                {
                    Token = Token(),
                    VehicleIdentity = vehicleIdentity,
                    Data = false,
                    Evaluation = false
                });
                // Only the vehicle's Documents are used from the response. A null Vehicle leaves
                // the current values in place.
                if (dresponse.Vehicle != null)
                    ShowDocuments(dresponse.Vehicle.Documents);
            }
            catch
            {
            }
        }

    protected override void RefreshTitle()
    {
            // Until Build has created the controls, the title is left unchanged.
            if (this.registrationNumberControl == null)
                return;
            // There are three cases: no loaded vehicle gives the dialog title, a non-empty
            // registration text gives that text, and otherwise the vehicle label is used.
            SetTitle(this.vehicleIdentity == null ? titleLoc.GetText() : (!string.IsNullOrEmpty(this.registrationNumberControl.Value) ? this.registrationNumberControl.Value : vehicleLoc.GetText()));
        }

    private async void SaveClicked(uiButton dbutton)
    {
            if (vehicleIdentity == null || Api() == null)
                return;
            try
            {
                // The button is disabled during the await so a second click cannot send a
                // duplicate save.
                dbutton.IsEnabled = false;
                dbutton.Setup.Caption(savingLoc.GetText());
                // All three values are sent as they are, including cleared (null) dates.
                await Api().VehicleDocumentsSave(new API_VehicleDocumentsSave_Request
                {
                    Token = Token(),
                    VehicleIdentity = vehicleIdentity,
                    Documents = new VehicleDocuments
                    {
                        StkValidUntil = inspectionControl.Value,
                        EmissionValidUntil = emissionControl.Value,
                        ServiceDate = serviceControl.Value
                    }
                });
                // These steps run only after the save succeeds, in this order: set the result,
                // commit, reload the dashboard, then close.
                Window().SetResult(10);
                Window().Commit();
                bbDashBoard.Reload();
                Window().Close();
            }
            catch (Exception dex)
            {
                // Restores the caption and re-enables the button so the user can retry, then shows
                // the exception message.
                dbutton.Setup.Caption(saveLoc.GetText());
                dbutton.IsEnabled = true;
                uiDialog_Message.Show(this, saveErrorLoc.GetText(), dex.Message);
            }
        }

    /// <summary>
    /// Does nothing when the dialog has no window.
    /// </summary>
    private void CloseClicked(uiButton dbutton) => this.Window()?.Close();
  }
