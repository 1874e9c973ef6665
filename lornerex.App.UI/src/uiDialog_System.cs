/*
 * Builds a full-screen system dialog on a half-transparent backdrop with a language flag bar, a
 * log view, and a strip of buttons for localization sync, copying the log, picking a time zone and
 * closing. Toggle either opens a new instance as Current or cancels the open one. ShowAsync awaits
 * the root's ShowDialog and, in its finally, detaches the Loc.Changed handler, restores the
 * earlier focus if the dialog still holds it, and clears Current. The flag bar and the time-zone
 * caption are rebuilt from bbApp.Loc during construction and on each Loc.Changed, which is why the
 * handler must be detached every time the dialog closes.
 */
namespace lornerex.App.UI
{
  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.Threading.Tasks;
  using lornerex.App.Localization;
  using SkiaSharp;

  [dataComponent("Dialog_System", "")]
  public class uiDialog_System: uiDialog_Base
  {
    //  Tlačítka
    static readonly bbLoc LOC_Close= new bbLoc("lornerex.App.UI.uiDialog_System.close", "Zavřít", bbLocalizationPriority.Override, "tlačítko zavření systémového dialogu");
    static readonly bbLoc LOC_CopyLog= new bbLoc("lornerex.App.UI.uiDialog_System.copylog", "Kopírovat log", bbLocalizationPriority.Override, "tlačítko zkopírování celého logu do schránky");
    /// <summary>
    /// Non-null only while a dialog opened through Toggle is showing.
    /// </summary>
    public static uiDialog_System? Current { get; private set; }

    /* zobrazit / skrýt systémový dialog - stejný přístup jako log (záchranná síť při chybě rozhraní) */
    public static void Toggle()
    {
      // A second Toggle cancels the open dialog and clears Current at once. ShowAsync's finally
      // clears Current only if it still refers to its own dialog, so a dialog opened in the
      // meantime is kept.
      if (Current != null)
      {
        Current.DialogResult.Cancel();
        Current= null;
        return;
      }
      uiDialog_System dlg= new uiDialog_System();
      Current= dlg;
      // Not awaited, so Toggle returns immediately and ShowAsync does its cleanup when the dialog
      // closes.
      _= ShowAsync(dlg);
      // ShowAsync has already captured the previous focus synchronously, before its first await,
      // so taking focus here does not overwrite what will be restored.
      uiEngine.FocusedControl= dlg;
    }

    static async Task ShowAsync(uiDialog_System dialog)
    {
      uiObject? previousFocus= uiEngine.FocusedControl;
      try
      {
        await uiEngine.Root.ShowDialog(dialog);
      }
      finally
      {
        dialog.DetachLanguageBar();
        // Focus is restored only if the dialog still has it, so focus the user moved elsewhere is
        // left alone.
        if (uiEngine.FocusedControl == dialog) uiEngine.FocusedControl= previousFocus;
        if (Current == dialog) Current= null;
      }
    }

    uiObject? langBar;
    uiButton? btnTimeZone;
    /// <summary>
    /// Null results are cached too, so a language without flag data is looked up only once.
    /// </summary>
    readonly Dictionary<string, uiBitmapResource?> flagCache= new Dictionary<string, uiBitmapResource?>();
    public uiDialog_System(string? classes= null, uiStyle? style= null) : base(classes, style)
    {
      ColorBackground= SkiaSharp.SKColors.Black.WithAlpha(128);
      Add<uiObject>(content =>
      {
        content.Setup.Layout_Margin(uiAlign.Stretch, uiAlign.Stretch)
                     .Margin("5h").Padding("1h")
                     .ColorBackground(SkiaSharp.SKColors.White);
        langBar= content.Add<uiObject>(o =>
        {
          o.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Spacing("0.25h")
                .Margin("0 0 0 0.5h");
        });
        content.Add<uiObject>(strip =>
        {
          strip.Setup.Layout_Dock_Bottom(uiAlign.Stretch).Width_Fit().Height_Content();
          uiObject btnRow= strip.Add<uiObject>(o =>
          {
            o.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Spacing("0.5h", "0.25h").Margin("0 0.5h 0 0");
          });
          btnRow.Add<uiButton>(btn =>
          {
            btn.Setup.Layout_Flow().Width_Min("8x").Caption("Sync").OnClick(async b =>
            {
              // With no localization server configured, the button only writes a warning and never
              // asks for the password.
              if (!bbApp.Loc.Configured)
              {
                bbApp.Progress.WriteWarning("Sync: lokalizacni server neni nakonfigurovan", ConsoleColor.Yellow);
                return;
              }
              string? pwd= await uiDialog_Input.ShowPassword("Vývojářské heslo aplikace:", "Sync");
              // A null or empty password, for example from a cancelled prompt, stops here before
              // anything is disabled.
              if (string.IsNullOrEmpty(pwd)) return;
              // The button stays disabled while the sync runs. Failures are caught and written to
              // the log, so the button is always re-enabled.
              b.IsEnabled= false;
              try { await bbApp.Loc.DeveloperSynchronizeAsync(pwd, new bbAppProgress_ths("LOCSYNC")); }
              catch (Exception ex) { bbApp.Progress.WriteError("Sync failed: " + ex.Message, "", ConsoleColor.Red); }
              b.IsEnabled= true;
            });
          });
          btnRow.Add<uiButton>(btn =>
          {
            btn.Setup.Layout_Flow().Width_Min("8x").Caption(LOC_CopyLog).OnClick(b =>
            {
              try
              {
                // Reads the whole log and writes one tab-separated line per message, holding the
                // time to the millisecond, the message type and the text.
                List<bbAppLogMessage> messages= new bbAppLogReader("CopyLog", true).ReadMessages();
                StringBuilder sb= new StringBuilder();
                foreach (bbAppLogMessage msg in messages)
                {
                  sb.AppendLine($"{msg.Time:yyyy-MM-dd HH:mm:ss.fff}\t{msg.MessageType}\t{msg.Message}");
                }
                bbApp.Media.ClipboardSetText(sb.ToString());
                bbApp.Progress.WriteMessage((string)$"Log zkopírován do schránky ({messages.Count} zpráv).", ConsoleColor.White);
              }
              catch (Exception ex)
              {
                bbApp.Progress.WriteError("Copy log failed: " + ex.Message, "", ConsoleColor.Red);
              }
            });
          });
          btnRow.Add<uiButton>(btn =>
          {
            // Kept so that RefreshLanguageButtons can update the caption to the current zone's
            // display name.
            btnTimeZone= btn;
            btn.Setup.Layout_Flow().Width_Content().Caption(bbTimeZones.GetDisplayName(bbApp.Loc.TimeZone.Id)).OnClick(async b =>
            {
              string? picked= await uiDialog_TimeZone.Show(bbApp.Loc.TimeZone.Id, uiTimeZoneScope.Europe);
              if (string.IsNullOrEmpty(picked)) return;
              // An Id unknown to the system makes FindSystemTimeZoneById throw. The exception is
              // swallowed and the zone stays unchanged. The caption is not updated here;
              // RefreshLanguageButtons does that.
              try { bbApp.Loc.TimeZone= TimeZoneInfo.FindSystemTimeZoneById(picked); } catch { }
            });
          });
          strip.Add<uiObject>(closeRow =>
          {
            closeRow.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Margin("0 0.5h 0 0");
            closeRow.Add<uiButton>(btn =>
            {
              btn.Setup.Layout_Dock_Right(uiAlign.Stretch).Width_Min("8x").Caption(LOC_Close).OnClick(b => DialogResult.Cancel());
            });
          });
        });
        content.Add<uiLog>(log => log.Setup.Layout_Dock_Fill());
      });
      // Detached by DetachLanguageBar in ShowAsync's finally. Without that, a closed dialog would
      // keep rebuilding its bar on every language change.
      bbApp.Loc.Changed += RefreshLanguageButtons;
      RefreshLanguageButtons();
      Style.Apply<uiDialog_System>(this, classes);
    }

    /* vlajka země z lokalizace, s cache po kódu jazyka */
    uiBitmapResource? GetFlag(string code)
    {
      // TryGetValue also finds cached nulls, so a known missing flag returns null without another
      // lookup.
      if (flagCache.TryGetValue(code, out uiBitmapResource? flag)) return flag;
      byte[]? data= bbApp.Loc.GetFlagImage(code);
      flag= (data != null) ? uiBitmapResource.FromData(data) : null;
      flagCache[code]= flag;
      return flag;
    }

    void RefreshLanguageButtons()
    {
      // Does nothing until the app is initialized, so neither the caption nor the bar is touched
      // before then.
      if (!bbApp.IsInitialized) return;
      btnTimeZone?.Setup.Caption(bbTimeZones.GetDisplayName(bbApp.Loc.TimeZone.Id));
      if (langBar == null) return;
      // The bar is emptied on each refresh, so it stays empty when fewer than two languages are
      // available.
      langBar.Clear();
      List<bbLocLanguage> languages= bbApp.Loc.AvailableLanguages;
      if (languages.Count < 2) return;         //  jazyk jen jeden - žádná volba (ani při chybě čtení jazyků)
      string current= bbApp.Loc.CurrentLanguage;
      foreach (bbLocLanguage language in languages)
      {
        string code= language.Code;
        uiBitmapResource? flag= GetFlag(code);
        if (flag == null) continue;            //  jazyk bez vlajky -> v systémovém dialogu se nenabízí
        langBar.Add<uiButton>(btn =>
        {
          btn.Setup.Layout_Flow().Image(flag, "1.33h", "1h").IsFocusable(false)
                   .Border(SkiaSharp.SKColors.Transparent, 0, true, true, true, true)
                   .ColorNormalBack(code == current ? Theme.Color_Selection : SkiaSharp.SKColors.Transparent)
                   .ColorHoverBack(Theme.Color_Selection.WithAlpha(64))
                   .OnClick(b => { bbApp.Loc.CurrentLanguage= code; });
        });
      }
    }

    internal void DetachLanguageBar()
    {
      bbApp.Loc.Changed -= RefreshLanguageButtons;
    }
    public override void KeyPress(uiKeyInfo keyInfo, uiObject.EventParams prms)
    {
      // Escape cancels the dialog and is marked handled, so it never reaches the base handler. All
      // other keys go to the base.
      if (keyInfo.KeyCode == uiKeys.Escape)
      {
        DialogResult.Cancel();
        prms.Handled= true;
        return;
      }
      base.KeyPress(keyInfo, prms);
    }
  }
}
