/*
 * Shows the DBRIII company tree in a status panel and offers toolbar actions that work on
 * whichever node is selected there. Every animation tick re-reads the selection and whether a
 * company card reader is present, then enables each button for the node types it handles. Each
 * action reads the panel's SelectedData, changes or exports that object, and then refreshes the
 * tree. The export walks companies, vehicles and cards and writes the stored data files into a
 * folder for each run and each company. CreateToolbar must run before the buttons exist, so button
 * updates do nothing until then.
 */
using System;
using System.Collections.Generic;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.Core.Services;
using lornerex.NorvaBex.Core.Services.DBRIII;
using lornerex.NorvaBex.Core.Services.DBRIII.Data;

namespace lornerex.NorvaBex.App {
    class pDBRIII_Main : uiPage {
        private static readonly bbLoc aNew = new bbLoc( "FIRMA.NEW", "L#Nová firma#Neue Firma", bbLocalizationPriority.pDBRIII_Main );
        private static readonly bbLoc aInfo = new bbLoc( "FIRMA.INFO", "L#Informace#Informationen", bbLocalizationPriority.pDBRIII_Main );
        private static readonly bbLoc aRem = new bbLoc( "FIRMA.REM", "L#Úprava#Änderung", bbLocalizationPriority.pDBRIII_Main );
        private static readonly bbLoc aDel = new bbLoc( "FIRMA.DEL", "L#Smazat#Löschen", bbLocalizationPriority.pDBRIII_Main );

        private static readonly bbLoc aZmenIgnore = new bbLoc( "FIRMA.CHANGE_MODE", "L#Upravit režim#Modus ändern", bbLocalizationPriority.pDBRIII_Main );

        private static readonly bbLoc aNATH = new bbLoc( "FIRMA.READ_NATH", "L#Načtení#Lesen", bbLocalizationPriority.pDBRIII_Main );
        private static readonly bbLoc aRDU = new bbLoc( "FIRMA.READ", "L#Čtení#Lesen", bbLocalizationPriority.pDBRIII_Main );

        private static readonly bbLoc aRemFirma = new bbLoc( "FIRMA.REM_TITLE", "L#Úprava firmy#Firma ändern", bbLocalizationPriority.pDBRIII_Main );
        private static readonly bbLoc aDelFirma = new bbLoc( "FIRMA.DEL_CONFIRM", "L#Smazat firmu?#Firma löschen?", bbLocalizationPriority.pDBRIII_Main );
        private static readonly bbLoc aNATHTitle = new bbLoc( "NATH.DAT", "L#Data#Daten", bbLocalizationPriority.pDBRIII_Main );
        private static readonly bbLoc aNATHInfo = new bbLoc( "UPLOAD_FILE__INFO", "L#Uloženo souborů#Gespeicherte Dateien", bbLocalizationPriority.pDBRIII_Main );

        /// <summary>
        /// Tree panel that fills the page; its SelectedData is the single input for every toolbar
        /// action and for button enabling.
        /// </summary>
        private DbrStatusPanel aLoad;

        private uiButton aNewButton;
        private uiButton aRemButton;
        private uiButton aDelButton;
        private uiButton aZmenIgnButton;
        private uiButton aInfButton;
        private uiButton aNATHButton;

        public pDBRIII_Main( string name = null, uiStyle style = null ) : base( name, style ) {
            SetTitle( "DBRIII.MAIN" );
            // The panel is only added here; its Start call waits until Initialize, after the base
            // page has initialized.
            aLoad = Add<DbrStatusPanel>( d => d.Setup.Layout_Dock_Fill() );
        }

        public override void Initialize() {
            base.Initialize();
            aLoad.Start();
        }

        public override void CreateToolbar( uiObject parent ) {
            // All six button fields are assigned together here, which is what the null check in
            // UpdateButtons relies on.
            aNewButton = GetToolbar().AddButton( aNew, DoDBRIII_FirmaNew, null );
            aRemButton = GetToolbar().AddButton( aRem, DoDataRemove, null );
            aDelButton = GetToolbar().AddButton( aDel, DoDataUvolni, AppBitmaps.Delete );
            aZmenIgnButton = GetToolbar().AddButton( aZmenIgnore, DoDataSwitchIgnore, null );
            aInfButton = GetToolbar().AddButton( aInfo, DoVozidloInfo, null );
            aNATHButton = GetToolbar().AddButton( aNATH, DoUploadData, null );
        }

        private void UpdateButtons() {
            // Until CreateToolbar has run, all buttons are still null, so checking one of them is
            // enough to skip the update.
            if ( aNewButton == null )
                return;

            // Every button needs a company card reader. Delete is enabled for a vehicle only when
            // its ConnectionState is None, so a connected vehicle keeps it disabled. Export also
            // accepts the root DBR node, which exports everything.
            bool reader = HasCompanyCardReader;
            object obj = aLoad.SelectedData;
            bool isFirma = obj is bbDBRIIIFirma_ths;
            bool isVozidlo = obj is bbDBRIIIVozidlo_ths;
            bool isKarta = obj is bbDBRIIIKarta_ths;
            bool isData = obj is bbDBRIIIVozidloData_ths;
            bool isDbr = obj is bbDBRIII_ths;
            bbDBRIIIVozidlo_ths voz = obj as bbDBRIIIVozidlo_ths;
            bool vozFree = voz != null && voz.ConnectionState == bbDBRIIIVozidloConnectionState.None;

            aNewButton.IsEnabled = reader;
            aRemButton.IsEnabled = reader && isFirma;
            aDelButton.IsEnabled = reader && ( isFirma || isKarta || isData || vozFree );
            aZmenIgnButton.IsEnabled = reader && ( isVozidlo || isKarta || isData );
            aInfButton.IsEnabled = reader && isVozidlo;
            aNATHButton.IsEnabled = reader && ( isDbr || isFirma || isVozidlo || isKarta || isData );
        }

        /// <summary>
        /// Queried on each call, so the result follows a reader being plugged in or removed between
        /// ticks.
        /// </summary>
        private bool HasCompanyCardReader => bbgServices.Current.Cards.GetFirstCompanyCardReaderName() != null;

        public override void Animate( uiAnimationContext ac ) {
            base.Animate( ac );
            // Called per tick so button states follow selection and reader changes without
            // separate event handling.
            UpdateButtons();
        }

        private async void DoDBRIII_FirmaNew( uiButton ac ) {
            try {
                bbDBRIII_ths dbr = bbgServices.Current.DBR;
                // The new company is created first but only added through PridejFirmu after the
                // dialog returns true; a cancelled dialog returns before anything is added or
                // refreshed.
                bbDBRIIIFirma_ths fir = dbr.NovaFirma();
                if ( !await Dialogs.DBRIIIFirmaDialog.ShowAsync( this, pDBRIII_Main.aNew.GetText(), fir ) )
                    return;
                dbr.PridejFirmu( fir );
                aLoad.RefreshTree();
            } catch ( System.Exception e ) {
                await uiDialog_Error.Show( e );
            }
        }

        /// <summary>
        /// Dispatches on the selected node's type. A card is deleted through its company, vehicle
        /// data is reset, and a vehicle is removed through its company. A company is removed only
        /// after confirmation, and a declined confirmation returns without a refresh. Any other
        /// selection falls through to a plain refresh.
        /// </summary>
        private async void DoDataUvolni( uiButton ac ) {
            bbDBRIII_ths dbr = bbgServices.Current.DBR;
            object obj = aLoad.SelectedData;
            try {
                switch ( obj ) {
                    case bbDBRIIIKarta_ths ka: {
                            ka.Firma.Delete( ka );
                            break;
                        }
                    case bbDBRIIIVozidloData_ths dt: {
                            dt.Reset();
                            break;
                        }
                    case bbDBRIIIFirma_ths fi: {
                            if ( await uiDialog_Confirm.Show( pDBRIII_Main.aDelFirma.GetText() ) ) {
                                // The removal call is passed to the wait dialog, which awaits it
                                // while showing a text, and 120 is handed through unchanged.
                                await uiDialog_Wait.Show( this, dbr.OdstranFirmu( fi, 120 ), pDBRIII_Main.aRDU.GetText() );
                            } else
                                return;
                            break;
                        }
                    case bbDBRIIIVozidlo_ths vo: {
                            vo.Firma.DeleteVozidlo( vo );

                            break;
                        }
                }

                aLoad.RefreshTree();
            } catch ( System.Exception e ) {
                await uiDialog_Error.Show( e );
            }
        }

        private async void DoDataRemove( uiButton ac ) {
            // The type pattern also rejects a null selection.
            if ( !( aLoad.SelectedData is bbDBRIIIFirma_ths fir ) )
                return;
            try {
                if ( await Dialogs.DBRIIIFirmaDialog.ShowAsync( this, pDBRIII_Main.aRemFirma.GetText(), fir ) ) {
                    // Changes are written back with DBUpdate only when the dialog returns true.
                    fir.DBUpdate();
                    aLoad.RefreshTree();
                }
            } catch ( System.Exception e ) {
                await uiDialog_Error.Show( e );
            }
        }

        private async void DoVozidloInfo( uiButton ac ) {
            if ( !( aLoad.SelectedData is bbDBRIIIVozidlo_ths voz ) )
                return;
            try {
                await global::NorvaBex.Windows.uiMessage_DriverCard.Show( this, voz );
                // The tree is refreshed after the message closes, so any change made inside it
                // becomes visible.
                aLoad.RefreshTree();
            } catch ( System.Exception e ) {
                await uiDialog_Error.Show( e );
            }
        }

        private async void DoUploadData( uiButton ac ) {
            bbDBRIII_ths dbr = bbgServices.Current.DBR;

            string FirmaID = null;
            string vozidloId = null;
            string dataId = null;
            string karcteId = null;
            bool ok = false;

            // A null ID means no filter at that level. A branch that does not apply is set to
            // globals.NULLID, which keeps the filter active so only an item whose ID equals that
            // value would match. For example, a selected card sets vozidloId to NULLID, which
            // limits the vehicle loop and leaves card export to the chosen card.
            switch ( aLoad.SelectedData ) {
                case bbDBRIII_ths:
                    ok = true;
                    break;
                case bbDBRIIIFirma_ths fir: {
                        ok = true;
                        FirmaID = fir.ID_DBRIII_FIRMA;
                        break;
                    }
                case bbDBRIIIVozidlo_ths voz: {
                        ok = true;
                        FirmaID = voz.Firma.ID_DBRIII_FIRMA;
                        vozidloId = voz.ID_DBRIII_VOZIDLO;
                        karcteId = globals.NULLID;
                        break;
                    }
                case bbDBRIIIVozidloData_ths dat: {
                        ok = true;
                        FirmaID = dat.Vozidlo.Firma.ID_DBRIII_FIRMA;
                        vozidloId = dat.Vozidlo.ID_DBRIII_VOZIDLO;
                        dataId = dat.ID_DBRIII_VOZIDLO_DATA;
                        karcteId = globals.NULLID;
                        break;
                    }
                case bbDBRIIIKarta_ths kat: {
                        ok = true;
                        FirmaID = kat.Firma.ID_DBRIII_FIRMA;
                        karcteId = kat.ID_DBRIII_KARTA;
                        vozidloId = globals.NULLID;
                        dataId = globals.NULLID;
                        break;
                    }
            }
            // Nothing selected, or an unhandled node type, ends the action before any dialog
            // opens.
            if ( !ok )
                return;

            Dialogs.DBRIIIPeriodDialog mode = await Dialogs.DBRIIIPeriodDialog.ShowAsync( this, null );
            // A null result from the period dialog means it was cancelled.
            if ( mode == null )
                return;

            try {
                // The export runs synchronously here, and the returned file count fills the
                // message.
                int c = UploadData( dbr, FirmaID, vozidloId, dataId, karcteId, mode.InputText, mode.Days );
                await uiDialog_Window.Show( pDBRIII_Main.aNATHInfo.GetText( null, new List<bbLocParam> { bbLocParam.Count( c ) } ), pDBRIII_Main.aNATHTitle.GetText() );
            } catch ( System.Exception e ) {
                await uiDialog_Error.Show( e );
            }
        }

        /// <summary>
        /// Filters nested companies, vehicles and cards by the given IDs, where null matches all,
        /// and writes each matching file. Returns the number of files written. The start date
        /// subtracts lastXMonths as days from the current UTC time; for example, 30 loads data from
        /// 30 days back. The value is computed once, so every file in a run goes into one timestamp
        /// folder.
        /// </summary>
        private static int UploadData( bbDBRIII_ths dbr, string fId, string vId, string dId, string kId, string dir, int lastXMonths ) {
            int pocet = 0;
            bbAppProgress_ths progress = new bbAppProgress_ths( "DBRIII.UPLOAD", null );
            DateTime when = DateTime.Now;
            DateTime start = DateTime.UtcNow.AddDays( -lastXMonths );
            foreach ( bbDBRIIIFirma_ths firma in dbr.FirmyGet() ) {
                if ( fId == null || fId == firma.ID_DBRIII_FIRMA ) {
                    foreach ( bbDBRIIIVozidlo_ths vozidlo in firma.VozidlaGet() ) {
                        if ( vId == null || vId == vozidlo.ID_DBRIII_VOZIDLO ) {
                            foreach ( bbDBRIII_VOZIDLO_DATA vd in dbr.LoadVozidloData( vozidlo, start ) ) {
                                // Only vehicle data that is marked downloaded and has a file name
                                // is written. With an empty name, the path would point at the
                                // directory itself.
                                if ( vd.DOWNLOADED && !string.IsNullOrEmpty( vd.FILENAME ) ) {
                                    if ( dId == null || dId == vd.ID ) {
                                        WriteData( progress, when, dir, firma.Name, vd.FILENAME, vd.DATA );
                                        ++pocet;
                                    }
                                }
                            }
                        }
                    }

                    // Cards are filtered only by company and card ID, so a vehicle filter does not
                    // stop card export for that company.
                    foreach ( bbDBRIIIKarta_ths ka in firma.KartyGet() ) {
                        if ( kId == null || kId == ka.ID_DBRIII_KARTA ) {
                            foreach ( bbDBRIII_KARTA_DATA kd in dbr.LoadKartaData( ka, start ) ) {
                                // Card data is written without a downloaded or file-name check,
                                // unlike vehicle data.
                                WriteData( progress, when, dir, firma.Name, kd.FILENAME, kd.DATA );
                                ++pocet;
                            }
                        }
                    }
                }
            }

            return pocet;
        }

        /// <summary>
        /// Builds the path dir, then the run timestamp, then the company name, then the file name,
        /// and writes the bytes there. CreateDirectory does nothing for a folder that already
        /// exists. WriteAllBytes replaces an existing file, so two items with the same file name in
        /// one company and run leave only the last one.
        /// </summary>
        private static void WriteData( bbAppProgress_ths log, DateTime when, string dir, string fir, string filename, byte[] data ) {
            // The company name becomes a folder name, so it is passed through MakeFileNameSafe
            // first.
            fir = bbString.MakeFileNameSafe( fir );

            dir = System.IO.Path.Combine( dir, when.ToString( bbAppGlobals.DATE_YMD_HMS_FILE ) );
            dir = System.IO.Path.Combine( dir, fir );
            System.IO.Directory.CreateDirectory( dir );
            filename = System.IO.Path.Combine( dir, filename );
            System.IO.File.WriteAllBytes( filename, data );

            log.WriteMessage( "saved to: " + filename, System.ConsoleColor.White );
        }

        /// <summary>
        /// Toggles the ignore state of a vehicle, card or vehicle data item. A vehicle uses its own
        /// SwitchIgnore, while a card or data item flips IGNORE and saves it with DBUpdate. Other
        /// selections change nothing, but the tree still refreshes.
        /// </summary>
        private async void DoDataSwitchIgnore( uiButton ac ) {
            try {
                switch ( aLoad.SelectedData ) {
                    case bbDBRIIIVozidlo_ths vozidlo: {
                            vozidlo.SwitchIgnore();
                            break;
                        }

                    case bbDBRIIIKarta_ths karta: {
                            karta.IGNORE = !karta.IGNORE;
                            karta.DBUpdate();
                            break;
                        }

                    case bbDBRIIIVozidloData_ths data: {
                            data.IGNORE = !data.IGNORE;
                            data.DBUpdate( false );
                            break;
                        }
                }
                aLoad.RefreshTree();
            } catch ( System.Exception e ) {
                await uiDialog_Error.Show( e );
            }
        }
    }
}
