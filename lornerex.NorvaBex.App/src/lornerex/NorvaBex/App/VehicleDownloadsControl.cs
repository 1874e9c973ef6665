/*
 * Shows the files downloaded for one vehicle in a table and lets the user open one.
 * Set_VehicleIdentity stores the identity and name, resets the selection, retitles the control and
 * starts Load_Async, which requests the file list and loads it into the data source; Get_Data
 * reloads with the stored identity. A row click sets p_Selected, which drives the enabled state of
 * the Show button created in Set_ActionPanel. Activating a row or pressing Show passes the
 * identity and file to OnShowWeb.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.App;
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.App;

/// <summary>
/// Компонент со списком скачанных файлов конкретного ТС (<see cref="VehicleDownloadFileInfo"/>,
/// вызов API_VehicleFilesLoadInfo). Двойной клик по строке и кнопка — показать выбранный файл.
/// Группируется по году скачивания; список перезагружается при каждом запросе данных страницы.
/// </summary>
internal class VehicleDownloadsControl : TTXControl
{
  #region Texts

  /// <summary>Заголовок группы.</summary>
  static readonly bbLoc loc_Title = new bbLoc(234, 3137, bbLocalizationPriority.Default, 3138);
  /// <summary>Заголовок с именем ТС; параметр 0 — имя ТС.</summary>
  static readonly bbLoc loc_Title_Name = new bbLoc(234, 3139, bbLocalizationPriority.Default, 3140);
  static readonly bbLoc loc_FileName = new bbLoc(234, 3141, bbLocalizationPriority.Default, 3142);
  static readonly bbLoc loc_DownloadTime = new bbLoc(234, 3143, bbLocalizationPriority.Default, 3144);
  static readonly bbLoc loc_Description = new bbLoc(234, 3145, bbLocalizationPriority.Default, 3146);
  static readonly bbLoc loc_Show = new bbLoc(234, 3147, bbLocalizationPriority.Default, 3148);

  #endregion

  uiTable p_Table;
  bbDataSource p_DataSource;
  /// <summary>
  /// Last clicked file. Null disables Show, and it is reset whenever the vehicle changes.
  /// </summary>
  VehicleDownloadFileInfo? p_Selected;
  uiButton? p_Button_Show;
  /// <summary>
  /// Null until Set_VehicleIdentity is called; while null, loading and showing do nothing.
  /// </summary>
  string? p_VehicleIdentity;
  string? p_Name;

  public VehicleDownloadsControl( string? name = null, uiStyle? style = null ) : base( name, style )
  {
    Build();
  }

  void Build()
  {
    Set_Text( loc_Title );

    p_DataSource = new bbDataSource();
    bbDataHeader h = p_DataSource.Header;
    // The column keyed FileName holds the local-time year of the download and is the descending
    // group key, so files are grouped by year with the newest year first.
    h.AddColumn( cn.FileName, null ).WithCaption( loc_FileName ).WithWidth( (float)(int)ParseValue( dim.File_Name ) ).WithGetValue<VehicleDownloadFileInfo>( d => d.DownloadTime.ToLocalTime().Year ).WithGroup( true ).WithSort( bbDataSortDirection.Descending );
    h.AddColumn<VehicleDownloadFileInfo>( d => d.DownloadTime, cn.DownloadTime ).WithCaption( loc_DownloadTime ).WithWidth( (float)(int)ParseValue( dim.GPS_Stamp ) );
    // Shows each file's name and takes the remaining width.
    h.AddColumn( cn.Description, null ).WithCaption( loc_Description ).WithFillWidth().WithGetValue<VehicleDownloadFileInfo>( d => d.FileName );
    // Within each year group, the newest download comes first.
    h.Sort( cn.DownloadTime, bbDataSortDirection.Descending );

    p_Table = Add<uiTable>( t => t.Setup.Layout_Dock_Fill().Size_Fit() );
    p_Table.SetDataSource( p_DataSource );
    p_Table.GetCellValue += On_Table_GetCellValue;
    p_Table.OnRowClick += On_Table_RowClick;
    p_Table.OnRowActivate += On_Table_RowActivate;
  }

  void On_Table_RowClick( object? sender, RowClickEventArgs e )
  {
    // A row whose data is not a file clears the selection, which disables Show.
    p_Selected = e.Data as VehicleDownloadFileInfo;
    Update_Show();
  }

  void On_Table_RowActivate( object? sender, RowClickEventArgs e )
  {
    VehicleDownloadFileInfo? file = e.Data as VehicleDownloadFileInfo;
    // Uses the activated row's own data, so it does not depend on p_Selected.
    if ( file == null || p_VehicleIdentity == null ) return;
    _vth?.OnShowWeb( p_VehicleIdentity, file );
  }

  public override void Set_ActionPanel( uiObject panel )
  {
    // If _vth is null, the button stays null and Update_Show changes nothing.
    p_Button_Show = _vth?.AddButton( loc_Show, Button_Show_Click, null );
    Update_Show();
  }

  void Button_Show_Click( uiButton button )
  {
    if ( p_Selected == null || p_VehicleIdentity == null ) return;
    _vth?.OnShowWeb( p_VehicleIdentity, p_Selected );
  }

  void Update_Show()
  {
    if ( p_Button_Show != null ) p_Button_Show.IsEnabled = p_Selected != null;
  }

  void On_Table_GetCellValue( object? sender, GetCellValueEventArgs e )
  {
    // DateTime.MinValue is shown as an empty cell. Other times are converted to local time and
    // formatted with the current culture's short date and time pattern "g". Non-DateTime values
    // pass through unchanged.
    if ( e.Value is DateTime dt ) e.Value = dt == DateTime.MinValue ? string.Empty : dt.ToLocalTime().ToString( "g" );
  }

  public void Set_VehicleIdentity( string? vehicleIdentity, string? name )
  {
    p_VehicleIdentity = vehicleIdentity;
    p_Name = name;
    // Clearing the selection before Update_Show disables Show, so a file from the previous vehicle
    // cannot be opened under the new identity.
    p_Selected = null;
    Update_Show();
    Set_Text( string.IsNullOrEmpty( name ) ? loc_Title.GetText( null, null ) : loc_Title_Name.GetText( null, new List<bbLocParam> { bbLocParam.Text( name ) } ) );
    _vth?.Set_ActionPanel( this );
    // Not awaited; any failure is shown in an error dialog inside Load_Async.
    Load_Async();
  }

  public override void Get_Data()
  {
    Load_Async();
  }

  protected override void Page_Localizate()
  {
    // Rebuilds the title from the stored name so it follows a language change.
    Set_Text( string.IsNullOrEmpty( p_Name ) ? loc_Title.GetText( null, null ) : loc_Title_Name.GetText( null, new List<bbLocParam> { bbLocParam.Text( p_Name ) } ) );
  }

  async void Load_Async()
  {
    // Without a vehicle or a connection nothing is requested, and the table keeps its current
    // rows.
    if ( p_VehicleIdentity == null || _conn == null ) return;
    try
    {
      API_VehicleFilesLoadInfo_Response r = await _conn.VehicleFilesLoadInfo( new API_VehicleFilesLoadInfo_Request
      {
        Token = Token(),
        VehicleIdentity = p_VehicleIdentity
      } );
      p_DataSource.Load( r.Files.Cast<object>().ToList() );
      Invalidate();
    }
    catch ( Exception ex )
    {
      // Any exception from the request or the load ends up here, so a failed load leaves the
      // previous rows in place.
      await uiDialog_Error.Show( ex, null );
    }
  }

  #region Data columns

  /// <summary>
  /// Integer ids that tie the columns added in Build to the Sort call.
  /// </summary>
  static class cn
  {
    public const int FileName = 1;
    public const int DownloadTime = 2;
    public const int Description = 3;
  }

  #endregion
}
