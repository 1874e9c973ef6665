namespace lornerex.NorvaBex.App.UI;

/// <summary>Texts and formats of the driver's simple timeline (Czech, as the view's own texts).</summary>
internal static class PhrasesDriver
{
  public const string ui_str_not_Valid = "-";
  public const string ui_ph_not_Valid = "-";

  public const string ui_caption_Driver_Not_Available_Hung = "Řidič není vybrán";
  public const string ui_caption_Driver_Available_Format_Identification = "Řidič: ";
  public const string ui_caption_Date_Period_Filter_Unset = "Období: vše";
  public const string ui_caption_Date_Period_Filter_Select_Format_Period = "Období: ";
  public const string ui_caption_Filter_Date_Period_Select_key_Select_Interval_Range = " – ";
  public const string ui_caption_Date_Source_Filter_Unset = "Zdroje: vše";
  public const string ui_caption_Date_Source_Filter_Select_Format_Select = "Zdroje: ";

  public const string ui_col_Timestamp = "Čas";
  public const string ui_col_Event = "Událost";
  public const string ui_col_Source = "Zdroj";
  public const string ui_col_Value = "Hodnota";
  public const string ui_col_Driver_Identification = "Identifikace řidiče";

  public const string ui_err_Loading__dataRead = "Chyba při čtení dat: ";

  public const string ui_ac__ = "Karta vložena";
  public const string ui_ac__0 = "Karta vyjmuta";

  public const string ui_ph_Date_Source_Vehicle_Change = "Vozidlo";
  public const string ui_ph_Date_Source_Activities_Change = "Činnost";
  public const string ui_ph_Date_Source_Location_Change = "Poloha";
  public const string ui_ph_Date_Source_Odometer_Change = "Tachometr";
  public const string ui_ph_Date_Source_Nation_And_Region_Change = "Země a region";

  public const string ui_ph_Date_Source_Activities_Option_Break = "Přestávka";
  public const string ui_ph_Date_Source_Activities_Option_Drive = "Jízda";
  public const string ui_ph_Date_Source_Activities_Option_Error = "Chyba";
  public const string ui_ph_Date_Source_Activities_Option_Invalid = "Neplatné";
  public const string ui_ph_Date_Source_Activities_Option_Other = "Jiné";
  public const string ui_ph_Date_Source_Activities_Option_ReadyToWork = "Pohotovost";
  public const string ui_ph_Date_Source_Activities_Option_Rest = "Odpočinek";
  public const string ui_ph_Date_Source_Activities_Option_Work = "Práce";

  public const string ui_ph_Date_Source_Location_Source_Invalid = "Neplatný zdroj";
  public const string ui_ph_Date_Source_Location_Source_Gen1_File_GNSS = "Gen1 soubor GNSS";
  public const string ui_ph_Date_Source_Location_Source_Gen2_DDD_GNSS = "Gen2 DDD GNSS";
  public const string ui_ph_Date_Source_Location_Source_Gen2_DDD_Activity = "Gen2 DDD činnost";
  public const string ui_ph_Date_Source_Source_Gen2_DDD_Identification = "Gen2 DDD identifikace";

  /// <summary>Date and time formats (DateTime.ToString) and number formats (double.ToString).</summary>
  public const string ui_sfrm_Timestamp__date_longTime = "d.M.yyyy HH:mm:ss";
  public const string ui_sfrm__yyyy__MM__dd__timeShort = "yyyy-MM-dd HH:mm";
  public const string ui_sfrm___0_0_ = "0.0";
  public const string ui_sfrm__double___0_0_ = "0.00000";
  public const string ui_sfrm__odometer = "0";
  public const string ui_sfrm____ = ", ";
  public const string ui_sfrm__value__absolute__accuracy = "± ";
  public const string ui_sfrm__value__accuracy__unit = " m";
}
