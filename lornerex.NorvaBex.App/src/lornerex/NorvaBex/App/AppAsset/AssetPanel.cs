/*
 * Base scrolling panel that stores a string key and an optional form host, and gives subclasses
 * access to shared application globals. Subclasses override the empty Bind, Refresh, UpdateTexts,
 * Apply and OnChildChanged hooks.
 */
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.App.AppAsset; 

internal class AssetPanel: uiObject
{
    public string GetKey()
    {
        return asm;
    }

    public void SetKey( string key )
    {
        this.asm = key;
    }

    /// <summary>
    /// Holds Defines.DefaultKey() until SetKey replaces it.
    /// </summary>
    private string asm = Defines.DefaultKey();

    public AssetPanel( string? s_name = null, uiStyle? calculator = null ) : base(s_name, calculator)
    {
        // Docks to fill its parent, sizes to its content and scrolls vertically.
        this.Setup.Layout_Dock_Fill().Width_Fit().Height_Fit().Padding( Defines.FieldPads() ).Spacing( Defines.FieldSpacing() ).ScrollingV(true);
    }

    public virtual void Bind( FormHost? forms ) { }

    public FormHost? GetForms()
    {
        return asn;
    }

    public void SetForms( FormHost forms )
    {
        this.asn = forms;
    }

    /// <summary>
    /// Stays null until SetForms is called; OnLocChanged skips the host notification while it is
    /// null.
    /// </summary>
    private FormHost? asn;

    protected API_WELMERIO_INTERFACE GetApi() => AppGlobals.ApiWelmerioInterface;

    protected string GetDataPath() => AppGlobals.DataPath;

    protected DashBoard GetDashBoard() => AppGlobals.WelmerioDashBoard;

    public virtual void Refresh()
    {
    }
    protected override void OnLocChanged()
    {
        base.OnLocChanged();
        // Texts are updated before the host is told, so the host sees this panel's refreshed
        // texts.
        this.UpdateTexts();
        this.GetForms()?.OnElementLocChanged( this );
    }

    protected virtual void UpdateTexts()
    {
        
    }

    public virtual void Apply()
    {
    }

    public virtual void OnChildChanged(uiObject element)
    {
    }

}
