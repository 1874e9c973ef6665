/*
 * Shows two editable text fields, full name and position, in one group inside a scroll panel, with
 * Back and Save buttons. The constructor builds the controls. Initialize then starts loading the
 * data without waiting for it. Save sends whatever the fields hold at that moment, and any failure
 * in loading or saving is shown in an error dialog instead of being thrown.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.App.UI;

/// <summary>
/// Osobní informace o aktuálním uživateli. Při zobrazení načte údaje přes UserLoad,
/// tlačítko Uložit volá UserSave a po návratu vrátí UI na předchozí stránku.
/// </summary>
internal class uiPage_Personal : uiPage
{
    /// <summary>
    /// Each string is keyed by its own field name through nameof, so renaming a field changes its
    /// localization key.
    /// </summary>
    static readonly bbLoc __P = new(nameof(__P), "Osobní informace", bbLocalizationPriority.High, "Personal information"); // Osobní informace
    static readonly bbLoc __G = new(nameof(__G), "Uživatel", bbLocalizationPriority.High, "User"); // Uživatel
    static readonly bbLoc __F = new(nameof(__F), "Celé jméno:", bbLocalizationPriority.High, "Full name:"); // Celé jméno:
    static readonly bbLoc __T = new(nameof(__T), "Funkce:", bbLocalizationPriority.High, "Position:"); // Funkce:
    static readonly bbLoc __Z = new(nameof(__Z), "Zpět", bbLocalizationPriority.High, "Back"); // Zpět
    static readonly bbLoc __U = new(nameof(__U), "Uložit", bbLocalizationPriority.High, "Save"); // Uložit

    /// <summary>
    /// Assigned in __Initialize, which the constructor runs, so the handlers can use them without
    /// null checks.
    /// </summary>
    uiControlText __FullName;
    uiControlText __Position;
    uiPanel_Scroll __Scroll;

    public uiPage_Personal(string? name = null, uiStyle? style = null) : base(name, style)
    {
        __Initialize();
    }

    void __Initialize()
    {
        Caption(__P);

        __Scroll = new uiPanel_Scroll(this);
        var g = __Scroll.Group(__G, null, false, false);

        __FullName = g.Text(__F, null);

        __Position = g.Text(__T, null);

        __Scroll.Button(__Z, __Back_Click, _Ni.A10_Back);
        __Scroll.Button(__U, __Save_Click, _Ni.A10_Save);
    }

    public override void Initialize()
    {
        base.Initialize();
        // The task is discarded, so Initialize returns before the data arrives; __LoadAsync
        // catches its own exceptions.
        _ = __LoadAsync();
    }

    protected override void EscapeKey_Back()
    {
        Caption(__P);
    }

    async Task __LoadAsync()
    {
        // Without a core object the fields simply stay as they are.
        if (StaticData.AppCore == null)
            return;

        try
        {
            var r = await StaticData.AppCore.UserLoad(new API_UserLoad_Request { Token = StaticData.Login_Token });
            // A missing user or a null property becomes an empty string.
            __FullName.Value = r.User?.FullName ?? string.Empty;
            __Position.Value = r.User?.Position ?? string.Empty;
        }
        catch (Exception Ex)
        {
            await uiDialog_Error.Show(Ex);
        }
    }

    void __Back_Click(uiButton button)
    {
        Back()?.Do();
    }

    /// <summary>
    /// An async void handler cannot pass exceptions to its caller, so everything is caught here.
    /// </summary>
    async void __Save_Click(uiButton button)
    {
        try
        {
            await StaticData.AppCore.UserSave(new API_UserSave_Request
            {
                Token = StaticData.Login_Token,
                FullName = __FullName.Value ?? string.Empty,
                Position = __Position.Value ?? string.Empty
            });
            // Reached only after a successful save; on failure the page stays open with the user's
            // edits.
            Back()?.Do();
        }
        catch (Exception Ex)
        {
            await uiDialog_Error.Show(Ex);
        }
    }
}
