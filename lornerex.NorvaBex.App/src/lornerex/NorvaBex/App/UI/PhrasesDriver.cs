/*
 * Holds the keys of the driver timeline's captions, column headers, error text, change and option
 * labels and format strings as string constants. Each is set with nameof, so its value is exactly
 * its own identifier. Renaming a constant therefore changes the string every caller receives, not
 * just the name in code.
 */
namespace lornerex.NorvaBex.App.UI;

/// <summary>Texts and formats of the driver's simple timeline (not in the sources: each is its own name).</summary>
internal static class PhrasesDriver
{
  /// <summary>
  /// Both values are the identifiers themselves; for example ui_str_not_Valid equals
  /// "ui_str_not_Valid". As const values they are copied into the calling code when it is compiled.
  /// </summary>
  public const string ui_str_not_Valid = nameof(ui_str_not_Valid);
  public const string ui_ph_not_Valid = nameof(ui_ph_not_Valid);

  /// <summary>
  /// Caption keys. As with every constant here, only the identifier is stored, so this class holds
  /// no caption text or format pattern.
  /// </summary>
  public const string ui_caption_Driver_Not_Available_Hung = nameof(ui_caption_Driver_Not_Available_Hung);
  public const string ui_caption_Driver_Available_Format_Identification = nameof(ui_caption_Driver_Available_Format_Identification);
  public const string ui_caption_Date_Period_Filter_Unset = nameof(ui_caption_Date_Period_Filter_Unset);
  public const string ui_caption_Date_Period_Filter_Select_Format_Period = nameof(ui_caption_Date_Period_Filter_Select_Format_Period);
  public const string ui_caption_Filter_Date_Period_Select_key_Select_Interval_Range = nameof(ui_caption_Filter_Date_Period_Select_key_Select_Interval_Range);
  public const string ui_caption_Date_Source_Filter_Unset = nameof(ui_caption_Date_Source_Filter_Unset);
  public const string ui_caption_Date_Source_Filter_Select_Format_Select = nameof(ui_caption_Date_Source_Filter_Select_Format_Select);

  /// <summary>
  /// Column header keys, one for each named column. Renaming one changes the string any lookup
  /// receives, because the value is the name.
  /// </summary>
  public const string ui_col_Timestamp = nameof(ui_col_Timestamp);
  public const string ui_col_Event = nameof(ui_col_Event);
  public const string ui_col_Source = nameof(ui_col_Source);
  public const string ui_col_Value = nameof(ui_col_Value);
  public const string ui_col_Driver_Identification = nameof(ui_col_Driver_Identification);

  /// <summary>
  /// Only one error key is declared in this class.
  /// </summary>
  public const string ui_err_Loading__dataRead = nameof(ui_err_Loading__dataRead);

  /// <summary>
  /// These two keys differ only by the trailing 0, and they are distinct strings.
  /// </summary>
  public const string ui_ac__ = nameof(ui_ac__);
  public const string ui_ac__0 = nameof(ui_ac__0);

  /// <summary>
  /// Keys named after five kinds of change: vehicle, activities, location, odometer, and nation and
  /// region.
  /// </summary>
  public const string ui_ph_Date_Source_Vehicle_Change = nameof(ui_ph_Date_Source_Vehicle_Change);
  public const string ui_ph_Date_Source_Activities_Change = nameof(ui_ph_Date_Source_Activities_Change);
  public const string ui_ph_Date_Source_Location_Change = nameof(ui_ph_Date_Source_Location_Change);
  public const string ui_ph_Date_Source_Odometer_Change = nameof(ui_ph_Date_Source_Odometer_Change);
  public const string ui_ph_Date_Source_Nation_And_Region_Change = nameof(ui_ph_Date_Source_Nation_And_Region_Change);

  /// <summary>
  /// Activity option keys, one per option name, declared in alphabetical order from Break to Work.
  /// </summary>
  public const string ui_ph_Date_Source_Activities_Option_Break = nameof(ui_ph_Date_Source_Activities_Option_Break);
  public const string ui_ph_Date_Source_Activities_Option_Drive = nameof(ui_ph_Date_Source_Activities_Option_Drive);
  public const string ui_ph_Date_Source_Activities_Option_Error = nameof(ui_ph_Date_Source_Activities_Option_Error);
  public const string ui_ph_Date_Source_Activities_Option_Invalid = nameof(ui_ph_Date_Source_Activities_Option_Invalid);
  public const string ui_ph_Date_Source_Activities_Option_Other = nameof(ui_ph_Date_Source_Activities_Option_Other);
  public const string ui_ph_Date_Source_Activities_Option_ReadyToWork = nameof(ui_ph_Date_Source_Activities_Option_ReadyToWork);
  public const string ui_ph_Date_Source_Activities_Option_Rest = nameof(ui_ph_Date_Source_Activities_Option_Rest);
  public const string ui_ph_Date_Source_Activities_Option_Work = nameof(ui_ph_Date_Source_Activities_Option_Work);

  /// <summary>
  /// Location source keys. The last one is spelled Date_Source_Source rather than
  /// Date_Source_Location_Source, and that exact spelling is its value.
  /// </summary>
  public const string ui_ph_Date_Source_Location_Source_Invalid = nameof(ui_ph_Date_Source_Location_Source_Invalid);
  public const string ui_ph_Date_Source_Location_Source_Gen1_File_GNSS = nameof(ui_ph_Date_Source_Location_Source_Gen1_File_GNSS);
  public const string ui_ph_Date_Source_Location_Source_Gen2_DDD_GNSS = nameof(ui_ph_Date_Source_Location_Source_Gen2_DDD_GNSS);
  public const string ui_ph_Date_Source_Location_Source_Gen2_DDD_Activity = nameof(ui_ph_Date_Source_Location_Source_Gen2_DDD_Activity);
  public const string ui_ph_Date_Source_Source_Gen2_DDD_Identification = nameof(ui_ph_Date_Source_Source_Gen2_DDD_Identification);

  /// <summary>Date and time formats (DateTime.ToString) and number formats (double.ToString).</summary>
  public const string ui_sfrm_Timestamp__date_longTime = nameof(ui_sfrm_Timestamp__date_longTime);
  /// <summary>
  /// Formatting keys for DateTime.ToString and double.ToString. Their values are identifiers too,
  /// not format patterns themselves.
  /// </summary>
  public const string ui_sfrm__yyyy__MM__dd__timeShort = nameof(ui_sfrm__yyyy__MM__dd__timeShort);
  public const string ui_sfrm___0_0_ = nameof(ui_sfrm___0_0_);
  public const string ui_sfrm__double___0_0_ = nameof(ui_sfrm__double___0_0_);
  public const string ui_sfrm__odometer = nameof(ui_sfrm__odometer);
  public const string ui_sfrm____ = nameof(ui_sfrm____);
  public const string ui_sfrm__value__absolute__accuracy = nameof(ui_sfrm__value__absolute__accuracy);
  public const string ui_sfrm__value__accuracy__unit = nameof(ui_sfrm__value__accuracy__unit);
}
