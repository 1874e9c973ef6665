/*
 * Modal login dialog that collects a login name, a password and a save-login choice. The static
 * Show creates the dialog with an optional preset login and awaits a boolean from 쯒.쯼.쯒. On true
 * it hands back the dialog instance itself, so the caller reads Login, Password and SaveLogin from
 * the controls afterwards. The constructor runs BuildUi to create those controls and only then
 * fills in the login field.
 */
using System.Threading.Tasks;
using lornerex.App.Localization;
using lornerex.App.UI;
using 쯒;

namespace lornerex.NorvaBex.App;

internal class uiDialog_DataComputerLogin : 쯒.쯼
{
    public static async System.Threading.Tasks.Task<uiDialog_DataComputerLogin?> Show(string login = "")
    {
        var dialog = new uiDialog_DataComputerLogin(login);

        // A true result returns the same instance, which keeps the entered values readable after
        // the dialog ends; false returns null.
        return await global::쯒.쯼.쯒(dialog) ? dialog : null;
    }

    #region UI

    /// <summary>
    /// Export uživatelem zadaného přihlašovacího jména.
    /// </summary>
    public string Login => textLogin.Value ?? a.nj.쮲();

    /// <summary>
    /// Export hesla odpovídajícího zadanému přihlašovacímu jménu.
    /// </summary>
    public string Password => textPassword.Value ?? a.nj.쮲();

    /// <summary>
    /// Read live from the switch, so it reports the state at the moment of reading.
    /// </summary>
    public bool SaveLogin => switchSaveLogin.IsChecked;

    /// <summary>
    /// Null-conditional read, so it yields false while switchVerification is null.
    /// </summary>
    public bool VerificationCodeRequired => switchVerification?.IsChecked ?? false;

    private const string NoPersonalDataMarker = "~Bez osobních údajů     ";

    /// <summary>
    /// The localization entries are static, so each one is built once and shared by every dialog;
    /// this one feeds the base constructor.
    /// </summary>
    private static readonly bbLoc locTitle = new(
        a.nj.쮢쮱(),
        a.nj.쮢쮕(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쯭());

    private static readonly bbLoc locLoginLabel = new(
        a.nj.쮢쯃(),
        a.nj.쮢쯝(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쮟());

    private static readonly bbLoc locPasswordLabel = new(
        a.nj.쮢쯡(),
        a.nj.쯛쮒(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쯴());

    private static readonly bbLoc locPasswordHint = new(
        a.nj.쮢쮞(),
        a.nj.쮢쮴(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쯁());

    private static readonly bbLoc locNotice = new(
        a.nj.쮢쯷(),
        a.nj.쮢쯜(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쯂());

    private static readonly bbLoc locSwitchLabel = new(
        a.nj.쮢쯺(),
        a.nj.쮢쮵(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쮸());

    private static readonly bbLoc locVerification = new(
        a.nj.쮢쮾(),
        a.nj.쮢쮔(),
        bbLocalizationPriority.Normal,
        a.nj.쮢쯆());

    private uiControlText textLogin;

    private uiControlText textPassword;

    private uiControlSwitch switchSaveLogin;

    private uiControlSwitch? switchVerification;

    private void BuildUi()
    {
        // Every row is added to one top-docked panel, and because items flow, the order of Add
        // calls sets the order on screen.
        var panel = Content.Add<uiObject>(o => o.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_ContentOrFit(a.nj.쯞쯁(), a.nj.쯞쯷()).Height_Content().Spacing(a.nj.쯚쮌()));

        {
            AddLabel(panel, locLoginLabel.GetText());

            // These fields are assigned only here, so any code that reads textLogin, textPassword
            // or switchSaveLogin must run after BuildUi.
            textLogin = panel.Add<uiControlText>(t => t.Setup.Layout_Flow(uiAlign.Stretch, uiAlign.Center).Width_Content().Multiline(false));

            AddLabel(panel, locPasswordLabel.GetText());

            textPassword = panel.Add<uiControlText>(t => t.Setup.Layout_Flow(uiAlign.Stretch, uiAlign.Center).Width_Content().Password(true).Hint(locPasswordHint));

            AddLabel(panel, a.nj.쮲());

            panel.Add<uiText>(t => t.Setup.Layout_Flow(uiAlign.Stretch).Text(locNotice).ColorForeground(global::쯒.쯨.쯣).Wrap(true));

            AddLabel(panel, locSwitchLabel.GetText());

            switchSaveLogin = panel.Add<uiControlSwitch>(s => s.Setup.Layout_Flow(null, uiAlign.Center));
        }
    }

    #endregion UI

    private void AddLabel(uiObject parent, string text) => parent.Add<uiText>(t =>
    {
        // Each label gets the fixed width from a.nj.쯞쯜(), and SingleLine(false) lets longer
        // localized text use more than one line.
        t.Setup.Layout_Flow(null, uiAlign.Center, false, false).Width(a.nj.쯞쯜()).Text(text).SingleLine(false);
    });

    public uiDialog_DataComputerLogin(string login) : base(locTitle.GetText())
    {
        // BuildUi must run first because textLogin stays null until it is created, and setting
        // Value earlier would throw a NullReferenceException.
        BuildUi();

        textLogin.Value = login;
    }
}
