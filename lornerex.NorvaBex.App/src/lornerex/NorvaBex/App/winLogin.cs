/*
 * Runs the startup window: it waits for a server check, then either signs in on its own against a
 * server-provided initial database or lets the user enter company, user and password. The
 * constructor builds a language bar, a centered panel with logo, spinner, status text, status
 * buttons and a hidden login form, plus a corner panel with version and server buttons. Initialize
 * starts a version refresh and StartUp, which may clear cached data, shows the status view, fills
 * the form from settings, starts the auto-login loop and waits for the server. Every sign-in ends
 * in Login, which replaces this window with the overview. The flags serverChecked, loginMode,
 * autoLoginRunning and initLoginRunning decide what UpdateStatus shows and stop sign-ins from
 * overlapping.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;
using SkiaSharp;

namespace lornerex.NorvaBex.App;

/// <summary>
/// Startup window and app manifest provider. The static Manifest supplies the app identity,
/// assemblies, client size, icon and server settings.
/// </summary>
public class winLogin : uiObject, IbbAppManifestProvider
{
  // Localized UI language strings
  static readonly bbLoc locTitle = new( "App.Login.Form.Title", "Anmeldung", bbLocalizationPriority.ApplicationHigh, "登录" );
  static readonly bbLoc locCompanyId = new( "App.Login.Form.CompanyID", "Firma", bbLocalizationPriority.ApplicationHigh, "公司" );
  static readonly bbLoc locUsername = new( "App.Login.Form.Username", "Benutzername", bbLocalizationPriority.ApplicationHigh, "用户名" );
  static readonly bbLoc locPassword = new( "App.Login.Form.Password", "Passwort", bbLocalizationPriority.ApplicationHigh, "密码" );
  static readonly bbLoc locNewPassword = new( "App.Login.Form.NewPassword", "Neues Passwort", bbLocalizationPriority.ApplicationHigh, "新密码" );
  static readonly bbLoc locLogin = new( "App.Login.Form.Login", "Anmelden", bbLocalizationPriority.ApplicationHigh, "登录" );
  static readonly bbLoc locFillInAllFields = new( "App.Login.Form.FillInAllFields", "Bitte f\u00fcllen Sie alle Felder aus", bbLocalizationPriority.ApplicationHigh, "请填写所有字段" );
  static readonly bbLoc locStatusOnline = new( "App.Login.Form.StatusOnline", "Online", bbLocalizationPriority.ApplicationHigh, "在线" );
  static readonly bbLoc locStatusClose = new( "App.Login.Form.StatusClose", "Schlie\u00dfen", bbLocalizationPriority.ApplicationHigh, "关闭" );
  static readonly bbLoc locStatusLogin = new( "App.Login.Form.StatusLogin", "Anmeldung", bbLocalizationPriority.ApplicationHigh, "使用该程序" );
  static readonly bbLoc locStatusInit = new( "App.Login.Form.StatusInit", "Init", bbLocalizationPriority.ApplicationHigh, "使用新数据库" );
  static readonly bbLoc locButtonInit = new( "App.Login.Button.Init", "Login", bbLocalizationPriority.ApplicationHigh, "登录" );
  static readonly bbLoc locButtonInitLogin = new( "App.Login.Button.InitLogin", "Init", bbLocalizationPriority.ApplicationHigh, "新数据库" );
  static readonly bbLoc locButtonServer = new( "App.Login.Button.Server", "Server...", bbLocalizationPriority.ApplicationHigh, "服务器" );
  static readonly bbLoc locServerOffline = new( "App.Login.Server.Offline", "Kein Server verbunden", bbLocalizationPriority.ApplicationHigh, "并未连接服务器" );
  static readonly bbLoc locServerFormat = new( "App.Login.Server.ServerFormat", "{0}", bbLocalizationPriority.ApplicationHigh, "{0}" );
  static readonly bbLoc locServerFormatInit = new( "App.Login.Server.ServerFormatInit", "{0}\nInit-DB vom {1:dd.MM.yyyy}", bbLocalizationPriority.ApplicationHigh, "{0}\n\u65b0\u6570\u636e\u5e93\u65e5\u671f\u4e3a {1:dd.MM.yyyy}" );
  static readonly bbLoc locSetServer = new( "App.Login.Server.SetServer", "Server festlegen...", bbLocalizationPriority.ApplicationHigh, "设置服务器" );
  static readonly bbLoc locContinue = new( "App.Client.Continue", "Weiter", bbLocalizationPriority.ApplicationHigh, "下一个" );
  static readonly bbLoc locClearData = new( "App.Login.Form.ClearData", "Es wird ein evtl. vorhandener Welmerio Datencache gel\u00f6scht. Nachfolgend sollte sich automatisch eine neue Anmeldung \u00f6ffnen.", bbLocalizationPriority.ApplicationHigh, "\u7a0b\u5e8f\u5c06\u523b\u9664\u4efb\u4f55\u73b0\u6709\u7684Welmerio\u6570\u636e\u7f13\u5b58\u3002\u63a5\u4e0b\u6765\u5e94\u8be5\u81ea\u52a8\u6253\u5f00\u4e00\u4e2a\u65b0\u4f1a\u8bdd\u3002" );
  static readonly bbLoc locQuestion = new( "App.Client.Question", "Meldung", bbLocalizationPriority.ApplicationHigh, "通知" );
  static readonly bbLoc locServerError = new( "App.Login.Server.Error", "Fehler: {0}", bbLocalizationPriority.ApplicationHigh, "错误: {0}" );

  /// <summary>
  /// Persisted in the App settings group with empty or zero defaults. LoadLastLogin reads the two
  /// string settings, OnLoginClick writes them and SetLoginMode writes the integer.
  /// </summary>
  static readonly bbSetting<string> settingCompany = new( "tag3-conpany", "", "App" );
  static readonly bbSetting<string> settingUser = new( "tag3-user", "", "App" );
  static readonly bbSetting<int> settingAutoLogin = new( "tag3-auto-login", 0, "App" );

  /// <summary>
  /// InitLogin passes this as both user and password, together with the default company ID, for the
  /// unattended sign-in.
  /// </summary>
  const string InitCredential = "<init-credential>";

  public static bbAppManifest Manifest => manifest;
  /// <summary>
  /// Assemblies names one type from each assembly the app uses, and UI sets a starting client area
  /// of 1400 by 900.
  /// </summary>
  static readonly bbAppManifest manifest = new()
  {
    App = new bbAppManifest_App
    {
      ID = "1BD6AC64-7AEE-4B08-A25A-D7B94B6E9D31",
      Name = "Welmerio 3",
      Folder = "tag3",
      Type = bbAppType.PortableApp,
      Language = "de"
    },
    Assemblies =
    {
      typeof( winLogin ),
      typeof( lornerex.NorvaBex.API.API_WELMERIO_CORE ),
      typeof( lornerex.NorvaBex.API.Interface.API_WELMERIO_INTERFACE ),
      typeof( lornerex.NorvaBex.Reports.rep_Base )
    },
    UI = new()
    {
      ClientWidth = 1400,
      ClientHeight = 900,
      Icon = "Images/App/Logo/Light/ClientIcon/app-logo.ico"
    },
    Server = new bbAppManifest_Server()
    {
      ApiKey = "<server-api-key>"
    }
  };

  uiTextInput? companyInput;
  uiTextInput? userInput;
  uiTextInput? passwordInput;
  uiControlSwitch? rememberSwitch;
  uiButton? loginButton;
  uiText? errorText;
  uiObject? loginPanel;
  uiText? statusText;
  uiSpinner? spinner;
  uiButton? modeButton;
  uiButton? serverSetupButton;
  /// <summary>
  /// True while the credential form is shown and false in the status view. Login also reads it to
  /// choose between the initial database and the local API.
  /// </summary>
  bool loginMode;
  uiObject? mainPanel;
  uiObject? statusButtons;
  uiButton? loginStatusButton;
  uiButton? initButton;
  uiButton? serverButton;
  uiButton? continueButton;
  /// <summary>
  /// Stays false until WaitForServer finishes. While it is false, UpdateStatus shows only the
  /// spinner and AutoLoginLoop does nothing.
  /// </summary>
  bool serverChecked;
  /// <summary>
  /// Upper bound for the server wait in WaitForServer, 10 seconds.
  /// </summary>
  const int ServerWaitMs = 10000;
  /// <summary>
  /// An initial database older than this many days is not used for auto-login. The user must press
  /// the continue button instead.
  /// </summary>
  const int InitDatabaseMaxAgeDays = 28;
  /// <summary>
  /// Reentrancy guards: AutoLoginLoop, WaitForServer and SelectServer can all reach TryAutoLogin
  /// and InitLogin at the same time.
  /// </summary>
  bool autoLoginRunning;
  bool initLoginRunning;
  uiObject? languageBar;
  /// <summary>
  /// Null results are cached too, so a language without a flag is not looked up again on every
  /// rebuild of the language bar.
  /// </summary>
  readonly Dictionary<string, uiBitmapResource?> flagCache = new();
  uiButton? versionButton;
  static readonly SKColor versionActiveColor = SKColor.Parse( "#000000" );

  public winLogin( string? classes = null, uiStyle? style = null ) : base( classes, style )
  {
    StartupTrace.Begin( new[] { 2, 5, 1, 8 } );
    AppColors.Initialize();

    Setup
      .Layout_Margin_Stretch()
      .ColorBackground( SKColors.White )
      .ScrollingV();

    languageBar = Add<uiObject>( q => q.Setup
      .Layout_Margin( uiAlign.Near, uiAlign.Near )
      .Width_Content()
      .Height_Content()
      .Spacing( "32dip " )
      .Margin( "16dip" )
      );

    // The handler is removed in Login just before Remove. Otherwise language changes would keep
    // rebuilding the bar of a detached window.
    bbApp.Loc.Changed += UpdateLanguageBar;
    // Fills the bar once now. It returns at once if the app is not initialized yet.
    UpdateLanguageBar();

    StartupTrace.LayoutCreated();

    // Starts at the login-mode width. ApplyMode widens it to a third of the window in the status
    // view.
    mainPanel = Add<uiObject>( q => q.Setup
      .Layout_Margin_Center()
      .Width( "296dip " )
      .Height_Content()
      .Spacing( "24dip " )
      .IsFocusSwitcher()
      );

    mainPanel.Add<uiImage>( q => q.Setup
      .Layout_Dock_Top( uiAlign.Center )
      .Width_Fit()
      .Height_Content()
      .Bitmap( AppImages.Logo )
      .Mode( uiImageSizeMode.Fit )
      .Height( "128dip " )
      .Margin( "0 0 0 48dip" )
      );

    // Hidden at first. UpdateStatus shows it only while serverChecked is false.
    spinner = mainPanel.Add<uiSpinner>( q => q.Setup
      .Layout_Dock_Top( uiAlign.Center )
      .Width( "32dip " )
      .Height( "32dip " )
      .Padding( "12dip " )
      .Style( uiSpinnerStyle.Circular )
      .Color( SKColors.Black )
      .Hide() );

    statusText = mainPanel.Add<uiText>( q => q.Setup
      .Layout_Dock_Top( uiAlign.Stretch )
      .Width_Fit()
      .Height_Content()
      .FontSize( "14px" )
      .ColorForeground( SKColors.Gray )
      .ContentAlign( uiTextAlign.Center, uiTextAlign.Center ) );

    // Must exist before the CreateStatusButton calls below, because each status button is added
    // into this panel.
    statusButtons = mainPanel.Add<uiObject>( q => q.Setup
      .Layout_Dock_Top( uiAlign.Center )
      .Width_Content()
      .Height_Content()
      .Margin( "12dip" )
      .Spacing( "8dip" )
      .Hide() );

    // Which of these four buttons is visible is set only by UpdateStatus. The async handlers are
    // started without awaiting them.
    loginStatusButton = CreateStatusButton( locButtonInit, _ => OpenLogin() );
    initButton = CreateStatusButton( locButtonInitLogin, b => _ = SelectServer() );
    serverButton = CreateStatusButton( locButtonServer, _ => OpenServerSettings() );
    continueButton = CreateStatusButton( locStatusClose, b => _ = InitLogin() );
    continueButton.Setup
      .ColorNormalBack( AppColors.AccentNormal )
      .ColorHoverBack( AppColors.AccentHover )
      .ColorPressedBack( AppColors.AccentPressed );

    loginPanel = mainPanel.Add<uiObject>( q => q.Setup
      .Layout_Dock_Top( uiAlign.Stretch )
      .Height_Content()
      .Hide() );

    loginPanel.Add<uiText>( q =>
    {
      q.Setup
        .Layout_Dock_Top( uiAlign.Center )
        .FontSize( "20px" )
        .FontBold()
        .ContentAlign( uiTextAlign.Center, uiTextAlign.Center )
        .Height_Content()
        .Padding( 0 )
        .Margin( "0 0 0 12dip" );
      q.LocBind( locTitle, v => q.Setup.Text( v ) );
    } );

    loginPanel.Add<uiText>( q =>
    {
      q.Setup
        .Layout_Dock_Top( uiAlign.Center )
        .FontSize( "14px" )               // Vergleichbar zur Caption eines normalen Buttons
        .ColorForeground( SKColors.Gray )
        .ContentAlign( uiTextAlign.Center, uiTextAlign.Center )
        .Height_Content()
        .Margin( "0 0 0 48dip" );
      q.LocBind( locCompanyId, v => q.Setup.Text( v ) );
    } );

    // Pre-filled with the default company ID, so the user usually enters only user and password.
    companyInput = loginPanel.Add<uiTextInput>( q =>
    {
      q.Setup
        .Layout_Dock_Top( uiAlign.Stretch )
        .Height( "32dip " )
        .Margin( "6dip " )
        .Value( lornerex.NorvaBex.API.API_WELMERIO_CORE.DB_DEFAULT_KUPRO_ID );
      q.LocBind( locCompanyId, v => q.Setup.Hint( v ) );
    } );

    userInput = loginPanel.Add<uiTextInput>( q =>
    {
      q.Setup
        .Layout_Dock_Top( uiAlign.Stretch )
        .Height( "32dip " )
        .Margin( "6dip " );
      q.LocBind( locUsername, v => q.Setup.Hint( v ) );
    } );

    passwordInput = loginPanel.Add<uiTextInput>( q =>
    {
      q.Setup
        .Layout_Dock_Top( uiAlign.Stretch )
        .Password()
        .Height( "32dip " )
        .Margin( "6dip " );
      q.LocBind( locPassword, v => q.Setup.Hint( v ) );
    } );

    errorText = loginPanel.Add<uiText>( q => q.Setup
      .Layout_Dock_Top( uiAlign.Stretch )
      .ColorForeground( SKColors.Red )
      .ContentAlign( uiTextAlign.Center, uiTextAlign.Center )
      .Height_Content()
      .Hide()
      .Margin( "6dip " ) );

    // OnLoginClick is async void, so any exception it did not catch would escape to the UI loop.
    // It catches everything from the sign-in itself.
    loginButton = loginPanel.Add<uiButton>( q =>
    {
      q.Setup
        .Layout_Dock_Top( uiAlign.Stretch )
        .Height( "32dip " )
        .Margin( "12dip " )
        .OnClick( OnLoginClick );
      q.LocBind( locLogin, v => q.Setup.Caption( v ) );
    } );

    rememberSwitch = loginPanel.Add<uiControlSwitch>( q =>
    {
      q.Setup
        .Layout_Dock_Top( uiAlign.Far )
        .Width_Content()
        .Height_Content()
        .CaptionPosition( uiControlCaptionPosition.Right )
        .Margin( "12dip " );
      q.LocBind( locStatusOnline, v => q.Setup.Caption( v ) );
    } );

    // Anchored to the near horizontal edge and the far vertical edge of the window. It holds the
    // version button and the server-setup button.
    var uiButtonPanel = Add<uiObject>( q => q.Setup
      .Layout_Margin( uiAlign.Near, uiAlign.Far )
      .Width_Content()
      .Height_Content()
      .Margin( "8dip" ) );

    versionButton = uiButtonPanel.Add<uiButton>( q => q.Setup
      .Layout_Dock_Top( uiAlign.Near )
      .Width_Content()
      .Height_Content()
      .Border( SKColors.Transparent, 0, true, true, true, true )
      .ColorNormalBack( SKColors.Transparent )
      .ColorHoverBack( Theme.Color_Selection.WithAlpha( 64 ) )
      .ColorNormalFore( SKColors.Gray )
      .IsFocusable( false )
      .OnClick( b => _ = ShowVersion() ) );

    serverSetupButton = uiButtonPanel.Add<uiButton>( q =>
    {
      q.Setup
        .Layout_Dock_Top( uiAlign.Near )
        .Width_Content()
        .Height_Content()
        .Border( SKColors.Transparent, 0, true, true, true, true )
        .ColorNormalBack( SKColors.Transparent )
        .ColorHoverBack( Theme.Color_Selection.WithAlpha( 64 ) )
        .ColorNormalFore( SKColors.Gray )
        .Hide()
        .OnClick( b => _ = SetupServer() );
      q.LocBind( locSetServer, v => q.Setup.Caption( v ) );
    } );

    // Shows the version caption known now. CheckVersion updates it after AppVersion has refreshed.
    UpdateVersionButton();
  }

  /// <summary>
  /// Stores the mode, persists it as 1 or 0, then switches the visible controls.
  /// </summary>
  async Task SetLoginMode( bool value )
  {
    loginMode = value;
    await settingAutoLogin.SetValueAsync( value ? 1 : 0 );
    ApplyMode();
  }

  /// <summary>
  /// Login mode shows only the form and focuses the user field. Status mode widens the panel, hides
  /// the form and lets UpdateStatus choose the spinner, text and buttons.
  /// </summary>
  void ApplyMode()
  {
    if( loginMode )
    {
      mainPanel!.Setup.Width( "296dip " );
      spinner!.Setup.Hide();
      statusText!.Setup.Hide();
      statusButtons!.Setup.Hide();
      serverSetupButton!.Setup.Hide();
      loginPanel!.Setup.Show();
      userInput!.IsFocused = true;
    }
    else
    {
      mainPanel!.Setup.Width( "windowwidth / 3 -16dip" );
      loginPanel!.Setup.Hide();
      statusText!.Setup.Show();
      UpdateStatus();
    }

    UpdateModeCaption();
  }

  void UpdateModeCaption()
  {
    string caption = loginMode ? locStatusInit : locStatusLogin;
    modeButton?.Setup.Caption( caption );
  }

  /// <summary>
  /// Flow layout puts the buttons side by side inside statusButtons. The caption is bound to the
  /// localized text, so it follows language switches.
  /// </summary>
  uiButton CreateStatusButton( bbLoc loc, Action<uiButton> onClick )
  {
    return statusButtons!.Add<uiButton>( q =>
    {
      q.Setup
        .Layout_Flow()
        .Width_Content()
        .Height( "32dip" )
        .Padding( "0 8dip" )
        .OnClick( onClick );
      q.LocBind( loc, v => q.Setup.Caption( v ) );
    } );
  }

  /// <summary>
  /// Picks the status text and buttons from the server state, in order of priority. Example with a
  /// 28-day limit: a 30-day-old initial database shows the server text with its date plus the
  /// server and continue buttons. A fresh one shows only continue. With no initial database, a
  /// connected server shows the server and init buttons, and an unreachable one shows login and
  /// init.
  /// </summary>
  void UpdateStatus()
  {
    if( statusText is null ) return;

    string serverText = ServerConnection.DisplayText();
    bool hasInitDatabase = ServerConnection.HasInitDatabase();
    bool connected = ServerConnection.IsConnected();

    string text;
    bool showLogin = false;
    bool showInit = false;
    bool showServer = false;
    bool showContinue = false;

    if( !serverChecked )
    {
      text = "";
    }
    else if( hasInitDatabase && ServerConnection.IsInitDatabaseExpired( InitDatabaseMaxAgeDays ) )
    {
      // The format takes the server text as {0} and the database date as {1:dd.MM.yyyy}, converted
      // to local time first.
      text = string.Format( locServerFormatInit.GetText(), serverText, ServerConnection.InitDatabaseDate().ToLocalTime() );
      showServer = true;
      showContinue = true;
    }
    else if( hasInitDatabase )
    {
      text = "";
      showContinue = true;
    }
    else if( connected )
    {
      text = serverText;
      showServer = true;
      showInit = true;
    }
    else
    {
      text = serverText;
      showLogin = true;
      showInit = true;
    }

    statusText.Setup.Text( text );
    // The spinner and the button row are never visible at the same time: the spinner until the
    // check is done, the buttons afterwards.
    SetVisible( spinner!, !serverChecked );
    SetVisible( statusButtons!, serverChecked );
    SetVisible( loginStatusButton!, showLogin );
    SetVisible( initButton!, showInit );
    SetVisible( serverButton!, showServer );
    SetVisible( continueButton!, showContinue );
    // Server setup is offered only in the status view and only after the server check.
    SetVisible( serverSetupButton!, !loginMode && serverChecked );
  }

  static void SetVisible( uiObject control, bool visible )
  {
    if( visible )
    {
      control.Setup.Show();
      return;
    }

    control.Setup.Hide();
  }

  /// <summary>
  /// Polls every 100 ms until the server check completes, 10 seconds pass, or the state is known
  /// and not connected. Then it logs the outcome, marks the server as checked and tries auto-login.
  /// Example: a check that completes after 3.2 seconds ends the loop after about 32 rounds.
  /// </summary>
  async Task WaitForServer()
  {
    var stopwatch = Stopwatch.StartNew();
    Task<bool> serverCheck = ServerConnection.CheckAsync();

    // Maximale Wartezeit
    Task maxWait = Task.Delay( ServerWaitMs );

    while( !serverCheck.IsCompleted && !maxWait.IsCompleted )
    {
      // Leaves early once the server state is known and not connected, so an offline start does
      // not wait the full 10 seconds.
      if( ServerConnection.State() != ServerConnectionState.Unknown && !ServerConnection.IsConnected() )
        break;

      UpdateStatus();
      await Task.Delay( 100 );
    }

    // Result is read only when the task has completed, so building this message never blocks on a
    // check that is still running.
    string message =
      $"Wartezeit: {stopwatch.ElapsedMilliseconds} ms, Login-Daten abgeschlossen: {serverCheck.IsCompleted}" +
      (serverCheck.IsCompleted ? $", Login-Daten: {serverCheck.Result}" : "") +
      $", AutoLogin: {ServerConnection.HasInitDatabase()} ({ServerConnection.AttemptCount()})";

    bbApp.Progress.WriteMessage( message, ConsoleColor.White );

    // Must be set before TryAutoLogin and the final UpdateStatus, since both, and AutoLoginLoop,
    // depend on it.
    serverChecked = true;

    if( !await TryAutoLogin() )
      UpdateStatus();
  }

  /// <summary>
  /// Returns true when this window has left the tree, normally because Login replaced it, and false
  /// otherwise. Callers refresh the status only on false.
  /// </summary>
  async Task<bool> TryAutoLogin()
  {
    if( Parent == null ) return true;
    if( autoLoginRunning ) return false;
    // Auto-login needs the status view and an initial database that is not expired.
    if( loginMode || !ServerConnection.HasInitDatabase() || ServerConnection.IsInitDatabaseExpired( InitDatabaseMaxAgeDays ) ) return false;

    autoLoginRunning = true;
    try
    {
      string serverName = ServerConnection.ServerName();
      // Shows the server name during the pause, or the offline text if the name is blank.
      statusText!.Setup.Text( string.IsNullOrWhiteSpace( serverName )
        ? (string)locServerOffline
        : locServerFormat.GetText( null, new List<bbLocParam> { bbLocParam.Text( serverName ) } ) );
      SetVisible( spinner!, false );
      SetVisible( statusButtons!, false );

      // The one-second pause lets the user see the server name. Parent is checked again because
      // the window may have been removed meanwhile.
      await Task.Delay( 1000 );

      if( Parent == null ) return true;

      await InitLogin();

      // A successful Login removes this window, so Parent is null. If it fails, InitLogin catches
      // the error and the window stays.
      return Parent == null;
    }
    finally
    {
      autoLoginRunning = false;
    }
  }

  /// <summary>
  /// Retries auto-login every 2 seconds while the window is in the tree, for example after an
  /// initial database appears on the server. It skips rounds before the server check, in login
  /// mode, or while an attempt is running.
  /// </summary>
  async Task AutoLoginLoop()
  {
    while( Parent != null )
    {
      await Task.Delay( 2000 );

      if( Parent == null ) break;

      if( !serverChecked || loginMode || autoLoginRunning ) continue;

      UpdateStatus();
      await TryAutoLogin();
    }
  }

  void OpenLogin()
  {
    ServerConnection.OpenLogin();
    _ = SetLoginMode( true );
  }

  /// <summary>
  /// A null dialog result means cancel. An address starting with http, in any case, is set
  /// directly, and anything else goes through the async setter. Errors are shown, and the
  /// connection is refreshed and auto-login tried either way.
  /// </summary>
  async Task SelectServer()
  {
    var server = await ServerDialog.ShowAsync();
    if( server is not { } selected ) return;

    try
    {
      if( selected.Item2.StartsWith( "http", StringComparison.OrdinalIgnoreCase ) )
        ServerConnection.SetServer( selected.Item1, selected.Item2 );
      else
        await ServerConnection.SetServerAsync( selected.Item1, selected.Item2 );
    }
    catch( Exception ex )
    {
      await uiDialog_Error.Show( ex, null );
    }

    ServerConnection.Refresh();

    if( !await TryAutoLogin() )
      UpdateStatus();
  }

  void OpenServerSettings()
  {
    ServerConnection.OpenSettings();
  }

  async Task SetupServer()
  {
    await ServerSetupDialog.ShowAsync();
    UpdateStatus();
  }

  /// <summary>
  /// Returns at once if a sign-in is running or the window is detached. The continue button stays
  /// disabled during the attempt. A failure is logged, and its message replaces the status text.
  /// </summary>
  async Task InitLogin()
  {
    if( initLoginRunning || Parent == null ) return;

    try
    {
      initLoginRunning = true;
      continueButton!.IsEnabled = false;

      await Login( lornerex.NorvaBex.API.API_WELMERIO_CORE.DB_DEFAULT_KUPRO_ID, InitCredential, InitCredential );
    }
    catch( Exception ex )
    {
      bbApp.Progress.WriteError( $"Fehler beim Init-Login: {ex}", "", ConsoleColor.Red );
      statusText!.Setup.Text( ex.Message );
    }
    finally
    {
      initLoginRunning = false;
      continueButton!.IsEnabled = true;
    }
  }

  /// <summary>
  /// Turns the flag data for a language code into a bitmap once, then serves it from flagCache.
  /// </summary>
  uiBitmapResource? GetLocalizationFlag( string code )
  {
    if( flagCache.TryGetValue( code, out var bitmap ) ) return bitmap;

    var flag = bbApp.Loc.GetFlagImage( code );
    var result = flag is null ? null : uiBitmapResource.FromData( flag );
    flagCache[code] = result; // also cache absent flag
    return result;
  }

  /// <summary>
  /// Rebuilds the bar from scratch on each language change. With fewer than two languages the bar
  /// stays empty.
  /// </summary>
  void UpdateLanguageBar()
  {
    // do not subscribe if object not added or the application is not initialized
    if( languageBar is null || !bbApp.IsInitialized ) return;

    // reset bindings, kickout 3rd-party subscribers
    languageBar.Clear();

    // do not waste space, if less than 2 languages are available
    var lanuguages = bbApp.Loc.AvailableLanguages;
    if( lanuguages.Count < 2 ) return;

    string selectedLanguageCode = bbApp.Loc.CurrentLanguage; //instance in scope

    foreach( var language in lanuguages )
    {
      string key = language.Code; // scope-separated variables

      var bitmap = GetLocalizationFlag( key );
      if( bitmap is not null )
      {
        // Only languages with a flag image get a button. The current language is marked with the
        // selection color.
        languageBar.Add<uiButton>( localizationButton => localizationButton.Setup
        .Layout_Flow()
        .Image( bitmap, "24dip", "16dip" )
        .IsFocusable( false )
        .Border( SKColors.Transparent, 0, true, true, true, true )
        .ColorNormalBack( key == selectedLanguageCode ? this.Theme.Color_Selection : SKColors.Transparent )
        .ColorHoverBack( this.Theme.Color_Selection.WithAlpha( 64 ) )
        .OnClick( _ => { bbApp.Loc.CurrentLanguage = key; } ) );
      }
    }
  }

  /// <summary>
  /// ServerConnection is initialized before StartUp runs, because StartUp queries it through
  /// ApplyMode and WaitForServer.
  /// </summary>
  public override void Initialize()
  {
    base.Initialize();

    StartupTrace.Initialized();
    ServerConnection.Initialize();

    _ = CheckVersion();
    _ = StartUp();
  }

  async Task CheckVersion()
  {
    await AppVersion.RefreshAsync();
    UpdateVersionButton();
  }

  /// <summary>
  /// The caption comes from AppVersion. The text turns black when the session is online and stays
  /// gray otherwise.
  /// </summary>
  void UpdateVersionButton()
  {
    if( versionButton is null ) return;

    versionButton.Setup.Caption( AppVersion.Caption() );
    versionButton.ColorNormalFore = Session.IsOnline() ? versionActiveColor : SKColors.Gray;
  }

  Task ShowVersion()
  {
    return AppVersion.ShowAsync( this );
  }

  /// <summary>
  /// Runs in this order: clear requested data before anything else, show the status view, fill the
  /// form, start the retry loop, then wait for the server.
  /// </summary>
  async Task StartUp()
  {
    // Ggf. vorhandenen Datencache löschen
    await ClearDataIfRequested();

    StartupTrace.LoginDataReady();

    loginMode = false;
    ApplyMode();

    // Letzte Anmeldedaten in die Login-Maske eintragen
    await LoadLastLogin();

    // Started before the wait, but it stays idle until WaitForServer sets serverChecked.
    _ = AutoLoginLoop();

    // Warten, bis der Server geprüft ist + Auto-Login starten
    await WaitForServer();
  }

  /// <summary>
  /// Does nothing in the browser. The request flag is reset before the confirmation, so declining
  /// also clears the request. Confirming deletes the app folder and the Settings folder under the
  /// data path. Errors appear in errorText, and the finally block re-enables the login button even
  /// after the early return.
  /// </summary>
  async Task ClearDataIfRequested()
  {
    if( OperatingSystem.IsBrowser() ) return;

    try
    {
      if( !await Session.ClearDataRequested.GetValueAsync() ) return;

      loginButton!.IsEnabled = false;

      // Markierung für das nächste Mal entfernen
      await Session.ClearDataRequested.SetValueAsync( false );

      if( await uiDialog_Confirm.Show( locContinue, locClearData, locQuestion ) )
      {
        // Alle Welmerio-Ordner incl. Daten aus dem App-Datapath
        ClearFolder( "tag3" );

        // In den Settings die DB wieder auf Default zurücksetzen
        ClearFolder( "Settings" );

        bbApp.Progress.WriteMessage( "Welmerio-Verzeichnnis wurde im AppMirrorPath gelöscht.", ConsoleColor.White );
      }
    }
    catch( Exception ex )
    {
      errorText!.Setup.Text( locServerError.GetText( null, new List<bbLocParam> { bbLocParam.Text( ex.Message ) } ) );
      errorText!.Setup.Show();
    }
    finally
    {
      loginButton!.IsEnabled = true;
    }
  }

  /// <summary>
  /// Deletes the folder and everything in it. A missing folder is silently skipped.
  /// </summary>
  static void ClearFolder( string folderNameToDelete )
  {
    string folderPath = System.IO.Path.Combine( bbApp.AppInfo.DataPath, folderNameToDelete );

    if( System.IO.Directory.Exists( folderPath ) )
    {
      System.IO.Directory.Delete( folderPath, true );
    }
  }

  /// <summary>
  /// If the first stored value is not empty, it goes into the user field and focus moves to the
  /// password field. If the second is also not empty, it fills the password field and turns the
  /// remember switch on. Errors are only logged.
  /// </summary>
  async Task LoadLastLogin()
  {
    try
    {
      var user = await settingCompany.GetValueAsync();
      if( string.IsNullOrEmpty( user ) ) return;

      userInput!.Value = user;
      passwordInput!.IsFocused = true;

      var password = await settingUser.GetValueAsync();
      if( !string.IsNullOrEmpty( password ) )
      {
        passwordInput!.Value = password;
        rememberSwitch!.Value = true;
      }
    }
    catch( Exception ex )
    {
      bbApp.Progress.WriteError( "Fehler beim Laden der Anmeldedaten: " + ex.Message, "", ConsoleColor.Red );
    }
  }

  /// <summary>
  /// All three fields must contain non-blank text. The settings are written only after Login has
  /// succeeded, because a failed Login throws first. The second setting gets the password only when
  /// the remember switch is on, and an empty string otherwise.
  /// </summary>
  async void OnLoginClick( uiButton c )
  {
    string company = companyInput!.Value;
    string user = userInput!.Value;
    string password = passwordInput!.Value;

    if( string.IsNullOrWhiteSpace( company ) || string.IsNullOrWhiteSpace( user ) || string.IsNullOrWhiteSpace( password ) )
    {
      errorText!.Setup.Text( locFillInAllFields );
      errorText!.Setup.Show();
      return;
    }

    try
    {
      errorText!.Setup.Hide();
      loginButton!.IsEnabled = false;

      await Login( company, user, password );
      await settingCompany.SetValueAsync( user );

      await settingUser.SetValueAsync( rememberSwitch!.Value ? password : "" );
    }
    catch( Exception ex )
    {
      errorText!.Setup.Text( ex.Message );
      errorText!.Setup.Show();
    }
    finally
    {
      loginButton!.IsEnabled = true;
    }
  }

  /// <summary>
  /// Uses the server's initial database in the status view when one exists, and Session.UseLocalApi
  /// otherwise. Any failure throws before Remove, so the window stays and the caller shows the
  /// error.
  /// </summary>
  async Task Login( string company, string user, string password )
  {
    StartupTrace.LoginStarted();

    // Core-API erzeugen (auf der Init-Datenbank des Servers, wenn eine vorhanden ist)
    var core = await API_WELMERIO_CORE.CreateAsync( !loginMode && ServerConnection.HasInitDatabase()
      ? ServerConnection.InitDatabaseFolder()
      : Session.UseLocalApi() );

    // API-Login bzw. Init durchführen
    var API_Login_Response = await core.Login( new API_Login_Request() { CompanyID = company, User = user, Password = password, EnableCreateCompany = true } );

    // Interface-API setzen
    Session.SetInterface( core );

    // The session steps follow the login response: token and user first, then user data, session
    // data and all modules.
    Session.SetToken( API_Login_Response.Token );
    Session.SetUser( user );

    await Session.LoadUserAsync();
    await Session.LoadAsync();

    // Alle Bereiche initialisieren
    await Session.Modules().InitAsync();

    // Unsubscribes before Remove so language changes no longer reach this window once it is gone.
    bbApp.Loc.Changed -= UpdateLanguageBar;
    Remove();

    // The overview window is added to the root and given the user name that signed in.
    uiEngine.Root.Add<Core.coUebersicht>().winLogin_FormLogin( user );
  }
}
