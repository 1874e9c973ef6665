/*
 * Builds a form of nine whole-number day fields in three sections, fills it with threshold values,
 * and writes edited values back through the API. RefreshLimits first shows the copy cached in
 * ShellSession, then LoadSettings fetches the stored setting and replaces both the cache and the
 * fields. SaveClicked builds a new settings object from the fields, saves it, updates the cache,
 * flags the session as changed, refreshes the shell and closes the page. Reset and Cancel only
 * change the fields or leave the page, and store nothing. The control fields are assigned during
 * construction, and every later method reads them.
 */
using a;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;

namespace ShellPages;

/// <summary>
/// Page for configuring the warning and error day thresholds for card downloads, card expiry,
/// documents, vehicle downloads and calibrations.
/// Reads and writes <see cref="WatchLimitsSettings"/> via the server API.
/// </summary>
class WatchLimitsPage : ShellCore.MainShellPage {
    public WatchLimitsPage(string? name = null, lornerex.App.UI.uiStyle? style = null) : base(name, style) {
        // This must run in the constructor because ApplySettings and SaveClicked use the control
        // fields, which stay null until setup assigns them.
        this.InitializeControls();
    }

    private void InitializeControls() {
        this.SetTitle((string)WatchLimitsPage.TitleLoc);
        this.layout = new global::NorvaBex.App.Layout.iduLayout(this);
        // Controls are created in order into three sections: four card fields, one document field
        // and four vehicle fields.
        global::NorvaBex.App.Layout.iduLayoutSection cardGroup = this.layout.AddSection(WatchLimitsPage.CardGroupLoc, null, false, false);
        this.cardDownloadWarn = WatchLimitsPage.CreateDayField(cardGroup, WatchLimitsPage.DownloadWarnLoc);
        this.cardDownloadError = WatchLimitsPage.CreateDayField(cardGroup, WatchLimitsPage.DownloadErrorLoc);
        this.cardExpiryWarn = WatchLimitsPage.CreateDayField(cardGroup, WatchLimitsPage.ExpiryWarnLoc);
        this.cardExpiryError = WatchLimitsPage.CreateDayField(cardGroup, WatchLimitsPage.ExpiryErrorLoc);
        global::NorvaBex.App.Layout.iduLayoutSection documentGroup = this.layout.AddSection(WatchLimitsPage.DocumentGroupLoc, WatchLimitsPage.DocumentHintLoc, false, false);
        this.documentWarn = WatchLimitsPage.CreateDayField(documentGroup, WatchLimitsPage.DocumentWarnLoc);
        global::NorvaBex.App.Layout.iduLayoutSection vehicleGroup = this.layout.AddSection(WatchLimitsPage.VehicleGroupLoc, null, false, false);
        // DownloadWarnLoc and DownloadErrorLoc are reused from the card section, so these two
        // labels match the card ones and only the section heading tells them apart.
        this.vehicleDownloadWarn = WatchLimitsPage.CreateDayField(vehicleGroup, WatchLimitsPage.DownloadWarnLoc);
        this.vehicleDownloadError = WatchLimitsPage.CreateDayField(vehicleGroup, WatchLimitsPage.DownloadErrorLoc);
        this.calibrationWarn = WatchLimitsPage.CreateDayField(vehicleGroup, WatchLimitsPage.CalibrationWarnLoc);
        this.calibrationError = WatchLimitsPage.CreateDayField(vehicleGroup, WatchLimitsPage.CalibrationErrorLoc);
        // Reset copies a newly constructed WatchLimitsSettings into the fields, which gives
        // whatever its initializers set, but saves nothing and leaves the session cache alone.
        // Cancel after Reset therefore keeps the stored limits.
        this.layout.AddButton(WatchLimitsPage.ResetLoc, delegate(lornerex.App.UI.uiButton c) {
            this.ApplySettings(new WatchLimitsSettings());
        }, nj.쮢쯥());
        this.layout.AddButton(WatchLimitsPage.CancelLoc, delegate(lornerex.App.UI.uiButton c) {
            // The null-conditional makes Cancel do nothing when the page has no shell.
            base.GetShell()?.PopPage();
        }, nj.쮢쯥());
        this.layout.AddButton(WatchLimitsPage.SaveLoc, delegate(lornerex.App.UI.uiButton c) {
            // The button is passed on so that SaveClicked can disable it and change its caption
            // while the request runs.
            this.SaveClicked(c);
        }, nj.쯦쮊());
    }

    /// <summary>
    /// Every threshold uses this factory, so all nine fields are integer-only and bounded by
    /// Range(1, 3650). Changing the limits here changes them everywhere on the page.
    /// </summary>
    private static lornerex.App.UI.uiControlNumber CreateDayField(global::NorvaBex.App.Layout.iduLayoutSection group, lornerex.App.Localization.bbLoc loc) {
        return group.쯒<lornerex.App.UI.uiControlNumber>(loc, delegate(lornerex.App.UI.uiControlNumber c) {
            int num = 1;
            int num2 = 3650;
            c.Setup.NumberType(lornerex.App.UI.uiNumericType.Integer).Range(num, num2);
        });
    }

    /// <summary>
    /// The title is set from a string taken from TitleLoc, so it has to be set again when the
    /// language changes.
    /// </summary>
    protected override void ApplyLanguage() {
        this.SetTitle((string)WatchLimitsPage.TitleLoc);
    }

    /// <summary>
    /// Cached values appear at once. LoadSettings is async void, so this method returns before the
    /// server answers, and the fields change again when the load finishes.
    /// </summary>
    public void RefreshLimits() {
        this.ApplySettings(global::ShellCore.ShellSession.GetWatchLimits());
        this.LoadSettings();
    }

    /// <summary>
    /// The fields are assigned one after another, then a single Invalidate redraws the page with
    /// all nine new values.
    /// </summary>
    private void ApplySettings(WatchLimitsSettings c) {
        this.cardDownloadWarn.Value = c.CardDownloadWarnDays;
        this.cardDownloadError.Value = c.CardDownloadErrorDays;
        this.cardExpiryWarn.Value = c.CardExpiryWarnDays;
        this.cardExpiryError.Value = c.CardExpiryErrorDays;
        this.documentWarn.Value = c.DocumentWarnDays;
        this.vehicleDownloadWarn.Value = c.VehicleDownloadWarnDays;
        this.vehicleDownloadError.Value = c.VehicleDownloadErrorDays;
        this.calibrationWarn.Value = c.CalibrationWarnDays;
        this.calibrationError.Value = c.CalibrationErrorDays;
        this.Invalidate(0, false, false);
    }

    private async void LoadSettings() {
        // Without an API the fields keep the cached values from RefreshLimits.
        if (this.GetApi() == null)
        {
            return;
        }
        // Any failure in the load or the apply is swallowed, and the fields keep showing the
        // cached values with no message.
        try
        {
            WatchLimitsSettings loaded = await this.GetApi().SettingLoad<WatchLimitsSettings>(this.GetAccessToken(), WatchLimitsSettings.Descriptor);
            // The cache is updated before the fields, so other session readers get the server
            // values too.
            global::ShellCore.ShellSession.SetWatchLimits(loaded);
            this.ApplySettings(loaded);
        }
        catch
        {
        }
    }

    /// <summary>
    /// An empty field gives a null Value, and the fallback is used instead. For example, a cleared
    /// cardExpiryError field saves defaults.CardExpiryErrorDays.
    /// </summary>
    private static int ReadDays(lornerex.App.UI.uiControlNumber control, int fallback) {
        return (int?)control.Value ?? fallback;
    }

    private async void SaveClicked(lornerex.App.UI.uiButton c) {
        if (this.GetApi() == null)
        {
            return;
        }
        // This instance only supplies fallbacks for empty fields; the saved object is built
        // separately from the control values.
        WatchLimitsSettings defaults = new WatchLimitsSettings();
        WatchLimitsSettings watchLimitsSettings = new WatchLimitsSettings();
        watchLimitsSettings.CardDownloadWarnDays = WatchLimitsPage.ReadDays(this.cardDownloadWarn, defaults.CardDownloadWarnDays);
        watchLimitsSettings.CardDownloadErrorDays = WatchLimitsPage.ReadDays(this.cardDownloadError, defaults.CardDownloadErrorDays);
        watchLimitsSettings.CardExpiryWarnDays = WatchLimitsPage.ReadDays(this.cardExpiryWarn, defaults.CardExpiryWarnDays);
        watchLimitsSettings.CardExpiryErrorDays = WatchLimitsPage.ReadDays(this.cardExpiryError, defaults.CardExpiryErrorDays);
        watchLimitsSettings.DocumentWarnDays = WatchLimitsPage.ReadDays(this.documentWarn, defaults.DocumentWarnDays);
        watchLimitsSettings.VehicleDownloadWarnDays = WatchLimitsPage.ReadDays(this.vehicleDownloadWarn, defaults.VehicleDownloadWarnDays);
        watchLimitsSettings.VehicleDownloadErrorDays = WatchLimitsPage.ReadDays(this.vehicleDownloadError, defaults.VehicleDownloadErrorDays);
        watchLimitsSettings.CalibrationWarnDays = WatchLimitsPage.ReadDays(this.calibrationWarn, defaults.CalibrationWarnDays);
        watchLimitsSettings.CalibrationErrorDays = WatchLimitsPage.ReadDays(this.calibrationError, defaults.CalibrationErrorDays);
        WatchLimitsSettings watchLimitsSettings2 = watchLimitsSettings;
        // The button is disabled and its caption changed until the request ends, so it can't start
        // a second save. It is restored only in the catch, because success closes the page.
        c.IsEnabled = false;
        c.Setup.Caption(WatchLimitsPage.SavingLoc.GetText());
        try
        {
            await this.GetApi().SettingSave<WatchLimitsSettings>(this.GetAccessToken(), WatchLimitsSettings.Descriptor, watchLimitsSettings2);
            // These steps run only after SettingSave completes without throwing. The cache and
            // change flags are set before RefreshNow, so the refresh sees the new limits, and then
            // the page is popped.
            global::ShellCore.ShellSession.SetWatchLimits(watchLimitsSettings2);
            global::ShellCore.ShellSession.MarkSettingsChanged();
            global::ShellCore.ShellSession.MarkChanged();
            this.GetShell().RefreshNow();
            this.GetShell().PopPage();
        }
        catch (System.Exception ex)
        {
            // The original caption and enabled state are restored so the user can try again. The
            // dialog shows the exception's message text.
            c.Setup.Caption(WatchLimitsPage.SaveLoc.GetText());
            c.IsEnabled = true;
            lornerex.App.UI.uiDialog_Message.Show(this, WatchLimitsPage.SaveFailedLoc.GetText(), ex.Message);
        }
    }

    /// <summary>
    /// Each label is a bbLoc built from three nj values and Fallback priority. The static instances
    /// are shared by every page instance.
    /// </summary>
    private static readonly lornerex.App.Localization.bbLoc TitleLoc = new lornerex.App.Localization.bbLoc(nj.쯞쯒(), nj.쯞쯚(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쮉());

    private static readonly lornerex.App.Localization.bbLoc CardGroupLoc = new lornerex.App.Localization.bbLoc(nj.쯞쯪(), nj.쯞쮜(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쯛());

    private static readonly lornerex.App.Localization.bbLoc DownloadWarnLoc = new lornerex.App.Localization.bbLoc(nj.쯞찀(), nj.쯞쮹(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쮩());

    private static readonly lornerex.App.Localization.bbLoc DownloadErrorLoc = new lornerex.App.Localization.bbLoc(nj.쯞쮢(), nj.쯞쯣(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쯦());

    private static readonly lornerex.App.Localization.bbLoc ExpiryWarnLoc = new lornerex.App.Localization.bbLoc(nj.쯞쯬(), nj.쯞쮲(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쮝());

    private static readonly lornerex.App.Localization.bbLoc ExpiryErrorLoc = new lornerex.App.Localization.bbLoc(nj.쯞쯶(), nj.쯞쮯(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쮮());

    private static readonly lornerex.App.Localization.bbLoc DocumentGroupLoc = new lornerex.App.Localization.bbLoc(nj.쯞쯸(), nj.쯞쮨(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쮫());

    private static readonly lornerex.App.Localization.bbLoc DocumentHintLoc = new lornerex.App.Localization.bbLoc(nj.쯞쯼(), nj.쯞쯻(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쯑());

    private static readonly lornerex.App.Localization.bbLoc DocumentWarnLoc = new lornerex.App.Localization.bbLoc(nj.쯞쯰(), nj.쯞쮺(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쯏());

    private static readonly lornerex.App.Localization.bbLoc VehicleGroupLoc = new lornerex.App.Localization.bbLoc(nj.쯞쮗(), nj.쯶쯭(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쯞());

    private static readonly lornerex.App.Localization.bbLoc CalibrationWarnLoc = new lornerex.App.Localization.bbLoc(nj.쯞쮄(), nj.쯞쯫(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쮣());

    private static readonly lornerex.App.Localization.bbLoc CalibrationErrorLoc = new lornerex.App.Localization.bbLoc(nj.쯞쯎(), nj.쯞쮻(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쯀());

    private static readonly lornerex.App.Localization.bbLoc ResetLoc = new lornerex.App.Localization.bbLoc(nj.쯞쮅(), nj.쯞쯟(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쯕());

    private static readonly lornerex.App.Localization.bbLoc CancelLoc = new lornerex.App.Localization.bbLoc(nj.쯞쯨(), nj.쮉쯕(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쮍());

    private static readonly lornerex.App.Localization.bbLoc SaveLoc = new lornerex.App.Localization.bbLoc(nj.쯞쮰(), nj.쯞쯅(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쮑());

    private static readonly lornerex.App.Localization.bbLoc SavingLoc = new lornerex.App.Localization.bbLoc(nj.쯞쮡(), nj.쯸쮶(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쮓());

    private static readonly lornerex.App.Localization.bbLoc SaveFailedLoc = new lornerex.App.Localization.bbLoc(nj.쯞쯵(), nj.쯸쯙(), lornerex.App.Localization.bbLocalizationPriority.Fallback, nj.쯞쮳());

    /// <summary>
    /// One number control per threshold. Each is assigned once in InitializeControls and read or
    /// written by ApplySettings and SaveClicked.
    /// </summary>
    private lornerex.App.UI.uiControlNumber cardDownloadWarn;

    private lornerex.App.UI.uiControlNumber cardDownloadError;

    private lornerex.App.UI.uiControlNumber cardExpiryWarn;

    private lornerex.App.UI.uiControlNumber cardExpiryError;

    private lornerex.App.UI.uiControlNumber documentWarn;

    /// <summary>
    /// The vehicle controls mirror the card download pair, but they map to the separate Vehicle
    /// properties of WatchLimitsSettings.
    /// </summary>
    private lornerex.App.UI.uiControlNumber vehicleDownloadWarn;

    private lornerex.App.UI.uiControlNumber vehicleDownloadError;

    private lornerex.App.UI.uiControlNumber calibrationWarn;

    private lornerex.App.UI.uiControlNumber calibrationError;

    /// <summary>
    /// Holds the sections and buttons built in InitializeControls and is never reassigned
    /// afterwards.
    /// </summary>
    private global::NorvaBex.App.Layout.iduLayout layout;
}
