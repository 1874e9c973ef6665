/*
 * Declares the drivers dashboard's localization keys as string constants, one class for the
 * English texts and one for the Czech texts. Each value equals its identifier through nameof, so
 * the two classes share a key exactly where they share a constant name.
 */
namespace lornerex.NorvaBex.App;

/// <summary>Keys of the drivers dashboard texts (the key is the name).</summary>
internal static class EnLocalizationText
{
  /// <summary>
  /// Renaming a constant changes the key it stands for, since the value is produced from the name.
  /// </summary>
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
  /// <summary>
  /// Button_Delete_UN_Archived and Button_Delete_UN_Archived2 are distinct keys despite their
  /// shared prefix.
  /// </summary>
  public const string Button_Delete_UN_Archived = nameof(Button_Delete_UN_Archived);
  public const string Button_Delete_UN_Archived2 = nameof(Button_Delete_UN_Archived2);
  public const string Button_Confirm = nameof(Button_Confirm);
  public const string Button_Delete_Confirmation = nameof(Button_Delete_Confirmation);
  public const string Button_Delete_Success = nameof(Button_Delete_Success);
  public const string Button_Delete_Title = nameof(Button_Delete_Title);
  public const string Driver_Archived_Info = nameof(Driver_Archived_Info);
  /// <summary>
  /// Default_Missing appears only in this class; CsLocalizationText has no constant with this name.
  /// </summary>
  public const string Default_Missing = nameof(Default_Missing);
}

/// <summary>Keys of the drivers dashboard's Czech texts (the key is the name).</summary>
internal static class CsLocalizationText
{
  /// <summary>
  /// Where a constant keeps the English name (Button_ShowDrivers_NoArchive,
  /// Button_Archive_Confirmation, Button_Archived, the Button_Delete_* keys and
  /// Driver_Archived_Info), its value is identical to the one in EnLocalizationText. Every other
  /// name here gives a key that differs from every English key.
  /// </summary>
  public const string Řidiči_přehled = nameof(Řidiči_přehled);
  public const string Sloupec_Jmeno_ridice = nameof(Sloupec_Jmeno_ridice);
  public const string Sloupec_Osobni_cislo = nameof(Sloupec_Osobni_cislo);
  public const string Sloupec_Chyby = nameof(Sloupec_Chyby);
  public const string Sloupec_Neznamy = nameof(Sloupec_Neznamy);
  public const string Sloupec_Posledni_kontrola_karet = nameof(Sloupec_Posledni_kontrola_karet);
  public const string Sloupec_Dokumenty = nameof(Sloupec_Dokumenty);
  public const string Sloupec_Karta = nameof(Sloupec_Karta);
  public const string Sloupec_Stav = nameof(Sloupec_Stav);
  public const string Tlacitko_Vybrat = nameof(Tlacitko_Vybrat);
  public const string Tlacitko_Zobrazit = nameof(Tlacitko_Zobrazit);
  public const string Tlacitko_Schovat = nameof(Tlacitko_Schovat);
  public const string Button_ShowDrivers_NoArchive = nameof(Button_ShowDrivers_NoArchive);
  public const string Tlacitko_Archivace = nameof(Tlacitko_Archivace);
  public const string Button_Archive_Confirmation = nameof(Button_Archive_Confirmation);
  public const string Button_Archived = nameof(Button_Archived);
  public const string Tlacitko_Odstranit = nameof(Tlacitko_Odstranit);
  public const string Button_Delete_UN_Archived = nameof(Button_Delete_UN_Archived);
  public const string Button_Delete_UN_Archived2 = nameof(Button_Delete_UN_Archived2);
  public const string Tlacitko_Potvrdit = nameof(Tlacitko_Potvrdit);
  public const string Button_Delete_Confirmation = nameof(Button_Delete_Confirmation);
  public const string Button_Delete_Success = nameof(Button_Delete_Success);
  public const string Button_Delete_Title = nameof(Button_Delete_Title);
  public const string Driver_Archived_Info = nameof(Driver_Archived_Info);
  public const string Default_Chybi = nameof(Default_Chybi);
  /// <summary>
  /// DownloadName_Nikdy and Operator_Plus have no constant of the same name in EnLocalizationText.
  /// </summary>
  public const string DownloadName_Nikdy = nameof(DownloadName_Nikdy);
  public const string Operator_Plus = nameof(Operator_Plus);
}
