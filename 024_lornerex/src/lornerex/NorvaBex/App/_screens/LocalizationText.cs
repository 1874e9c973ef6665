namespace lornerex.NorvaBex.App;

/// <summary>Keys of the drivers dashboard texts (the key is the name).</summary>
internal static class EnLocalizationText
{
  public const string Driver_Dashboard = nameof(Driver_Dashboard);
  public const string Column_Driver_Name = nameof(Column_Driver_Name);
  public const string Column_Driver_Preview_Identity = nameof(Column_Driver_Preview_Identity);
  public const string Column_Evaluation_Errors = nameof(Column_Evaluation_Errors);
  public const string Column_Evaluation_Unknowns = nameof(Column_Evaluation_Unknowns);
  public const string Column_Last_Card_Check = nameof(Column_Last_Card_Check);
  public const string Column_Documents = nameof(Column_Documents);
  public const string Column_Card = nameof(Column_Card);
  public const string Column_State = nameof(Column_State);
  public const string Button_Select = nameof(Button_Select);
  public const string Button_ShowDrivers_Show = nameof(Button_ShowDrivers_Show);
  public const string Button_ShowDrivers_Hide = nameof(Button_ShowDrivers_Hide);
  public const string Button_ShowDrivers_NoArchive = nameof(Button_ShowDrivers_NoArchive);
  public const string Button_Archive = nameof(Button_Archive);
  public const string Button_Archive_Confirmation = nameof(Button_Archive_Confirmation);
  public const string Button_Archived = nameof(Button_Archived);
  public const string Button_Delete = nameof(Button_Delete);
  public const string Button_Delete_UN_Archived = nameof(Button_Delete_UN_Archived);
  public const string Button_Delete_UN_Archived2 = nameof(Button_Delete_UN_Archived2);
  public const string Button_Confirm = nameof(Button_Confirm);
  public const string Button_Delete_Confirmation = nameof(Button_Delete_Confirmation);
  public const string Button_Delete_Success = nameof(Button_Delete_Success);
  public const string Button_Delete_Title = nameof(Button_Delete_Title);
  public const string Driver_Archived_Info = nameof(Driver_Archived_Info);
  public const string Default_Missing = nameof(Default_Missing);
}

/// <summary>Czech default texts of the drivers dashboard.</summary>
internal static class CsLocalizationText
{
  public const string Řidiči_přehled = "Řidiči – přehled";
  public const string Sloupec_Jmeno_ridice = "Jméno řidiče";
  public const string Sloupec_Osobni_cislo = "Osobní číslo";
  public const string Sloupec_Chyby = "Chyby";
  public const string Sloupec_Neznamy = "Neznámé";
  public const string Sloupec_Posledni_kontrola_karet = "Poslední kontrola karty";
  public const string Sloupec_Dokumenty = "Dokumenty";
  public const string Sloupec_Karta = "Karta";
  public const string Sloupec_Stav = "Stav";
  public const string Tlacitko_Vybrat = "Vybrat";
  public const string Tlacitko_Zobrazit = "Zobrazit archivované";
  public const string Tlacitko_Schovat = "Schovat archivované";
  public const string Button_ShowDrivers_NoArchive = "Bez archivovaných";
  public const string Tlacitko_Archivace = "Archivovat";
  public const string Button_Archive_Confirmation = "Archivovat řidiče {0}?";
  public const string Button_Archived = "Archivace";
  public const string Tlacitko_Odstranit = "Odstranit";
  public const string Button_Delete_UN_Archived = "Obnovit řidiče {0} z archivu?";
  public const string Button_Delete_UN_Archived2 = "Obnovení z archivu";
  public const string Tlacitko_Potvrdit = "Potvrdit";
  public const string Button_Delete_Confirmation = "Odstranit řidiče {0}?";
  public const string Button_Delete_Success = "Odstranit řidiče se všemi jeho daty? Tento krok nelze vrátit.";
  public const string Button_Delete_Title = "Odstranění";
  public const string Driver_Archived_Info = "{0} (archiv)";
  public const string Default_Chybi = "-";
  public const string DownloadName_Nikdy = "nikdy";
  public const string Operator_Plus = "+";
}
