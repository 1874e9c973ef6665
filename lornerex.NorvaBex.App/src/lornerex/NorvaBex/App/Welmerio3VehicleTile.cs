/*
 * Shows a dashboard tile for one vehicle, built from three panels: identity and document data,
 * fault counts with navigation buttons, and warnings about downloads, gaps in downloaded data,
 * expiring documents and calibration. RenderDetail first renders from the dashboard summary alone,
 * then starts an asynchronous load of the full vehicle record. When that load returns, the tile
 * renders again, but only if the same vehicle is still shown. The summary (dashBoardVehicle) and
 * the loaded record (detailVehicle) are shared state. Animate swaps in a fresh summary after each
 * periodic action, DoSetCaptions re-renders after caption changes, and the buttons forward the
 * current vehicle's identity to the parent page.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.Common;

namespace lornerex.NorvaBex.App
{

    /// <summary>
    /// Every render goes through renderVehicle, which clears and refills the panels created in
    /// InitControls, combining the cached summary with the cached record when one is loaded.
    /// </summary>
    internal class Welmerio3VehicleTile : Welmerio3Tile
    {
        /// <summary>
        /// Each bbLoc pairs a key and default text with per-language variants; bracketed
        /// placeholders are filled from the bbLocParam arrays passed to GetText in renderVehicle.
        /// </summary>
        private static readonly bbLoc locTextVehicle = new bbLoc("Vehicle", "Vozidlo:", bbLocalizationPriority.UI, "HU:Jármű:|DE:Fahrzeug:|SK:Vehicle:|CZ:Vehicle:|RO:Vehicul:");
        private static readonly bbLoc locTileVehicle = new bbLoc("Tile.Vehicle", "Vozidlo", bbLocalizationPriority.UI, "HU:Jármű|DE:Fahrzeug|SK:Vehicle|CZ:Vehicle|RO:Vehicul");
        private static readonly bbLoc locFaultsErrors = new bbLoc("Vehicle.FaultsErrors", "Závady a chyby:", bbLocalizationPriority.UI, "HU:Hibalista:|DE:Fehlerliste:|SK:Závady a chyby|CZ:Závady a chyby|RO:Defecte si erori");
        private static readonly bbLoc locDocumentValidityTitle = new bbLoc("Validity.Title", "Validita dokumentu:", bbLocalizationPriority.UI, "HU:Okmányok érvényessége:|DE:Dokumenten Gültigkeit:|SK:Platnosť dokumentov:|CZ:Platnost dokumentů:|RO:Valabilitatea documentului:");
        private static readonly bbLoc locTextSpecVehData = new bbLoc("Vehicle.Specs", "Informácie o vozidle:", bbLocalizationPriority.UI, "HU:Jármű specifikációk:|DE:Fahrzeugdaten:|SK:Informácie o vozidle:|CZ:Informace o vozidle:|RO:Informații despre vehicul:");
        private static readonly bbLoc locReGeneratePdf = new bbLoc("RegeneratePdf.Caption", "Predbežná správa o preberaní údajov z vozidla", bbLocalizationPriority.UI, "HU:Előzetes jelentés a járműből való adatkinyerésről|DE:Vorläufiger Bericht über die Datenextraktion aus dem Fahrzeug|SK:Predbežná správa z extrakcie dát z vozidla|CZ:Preliminary report from the data extraction from the vehicle|RO:Raport preliminar al extracției de date din Vehicul");
        private static readonly bbLoc locVehicleTitle = new bbLoc("Vehicle.Title", "Vozidlo", bbLocalizationPriority.UI, "HU:Jármű|DE:Fahrzeug|SK:Vozidlo|RO:Vehicul");
        private static readonly bbLoc locTextIdentManufacturer = new bbLoc("Vehicle.Manufacturer", "Receptne (KBA) č.:", bbLocalizationPriority.UI, "HU:Külön engedély száma:|DE:Typgenehmigungsnummer (KBA):|SK:Receptné (KBA) číslo:|CZ:Dodatečně schválené (KBA) číslo:|RO:Numarul facultativ de omologare (KBA):");
        private static readonly bbLoc locTextIdentVehGen = new bbLoc("Vehicle.VehGen", "Kategória vozidla:", bbLocalizationPriority.UI, "HU:Járműkategória:|DE:Fahrzeugkategorie:|SK:Kategória vozidla:|CZ:Kategorie vozidla:|RO:Categoria vehiculului:");
        private static readonly bbLoc locTextIdentManufacturingDate = new bbLoc("Vehicle.ManufacturingDate", "Dátum výroby:", bbLocalizationPriority.UI, "HU:Gyártás dátuma:|DE:Herstellungsdatum:|SK:Dátum výroby:|CZ:Datum výroby:|RO:Data fabricației:");
        private static readonly bbLoc locMaxCalibrationDate = new bbLoc("Tile.MaxCalibrationDate", "Max dátum rekalibrácie:", bbLocalizationPriority.UI, "HU:Max kalibrációs dátum:|DE:Max. Kalibrierungsdatum:|SK:Max dátum rekalibrácie:|CZ:Max datum rekalibrace:|RO:Data max. recalibrării:");
        private static readonly bbLoc locLastRead = new bbLoc("Tile.LastRead", "Posledné čítanie:", bbLocalizationPriority.UI, "HU:Utolsó olvasás:|DE:Letzte Lesung:|SK:Posledné čítanie:|CZ:Poslední čtení:|RO:Ultima lectură:");
        private static readonly bbLoc locDocTypeSTK = new bbLoc("Vehicle.DocTypeSTK", "STK", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locDocTypeSME = new bbLoc("Vehicle.DocTypeSME", "Emisná kontrola", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locDocTypeService = new bbLoc("Vehicle.DocTypeService", "Servis", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locDocTypeValidMsg1 = new bbLoc("Vehicle.DocTypeValidMsg1", "platné do [d]", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locBtnEditVehicle = new bbLoc("Vehicle.Edit", "Detail", bbLocalizationPriority.UI, "HU:Adat szerkesztés|DE:Fahrzeugdaten bearbeiten|SK:Detail|CZ:Detail|RO:Detail");
        private static readonly bbLoc locArchivedAt = new bbLoc("Vehicle.ArchivedAt", "Archivované [d]", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locUnknown = new bbLoc("Main.Unknown", "-neznámy-", bbLocalizationPriority.UI, "");
        /// <summary>
        /// renderVehicle passes two numbers here: the open fault count, then the solved count.
        /// </summary>
        private static readonly bbLoc locFaultsErrorsUnconfirmedSolved = new bbLoc("Vehicle.FaultsErrorsToBeConfirmedSolved", "[u] hiba nem megokolt:|[vak] megerősítendő hibák|[visiaf] megerősitendő hiba|[visiap] megerősítendő hibák|[visiac] megerősítendő hiba", bbLocalizationPriority.UI, "HU:[nuaf] meg nem erősített hiba|[vak] megerősítendő hibák|[visiaf] megerősitendő hiba|[visiap] megerősítendő hibák|[visiac] megerősítendő hiba");
        private static readonly bbLoc locFaultsErrorsUnconfirmed = new bbLoc("Vehicle.FaultsErrorsToBeConfirmed", "[nuaf] unpotvrdená závada|[vak] unpotvrdené závady|[visiaf] nekonfirmov. chybu|[visiap] nekonfirmov. chyby|[visiac] nekonfirmov. chyby", bbLocalizationPriority.UI, "HU:[nuaf] meg nem erősített hiba|[vak] megerősítendő hibák|[visiaf] megerősitendő hiba|[visiap] megerősítendő hibák|[visiac] megerősítendő hiba");
        private static readonly bbLoc locFaultsErrorsSolvedOnly = new bbLoc("Vehicle.FaultsErrorsSolvedOnly", "[ssg] vyriešená závada", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locFaultsErrorsAllConfirmed = new bbLoc("Vehicle.FaultsErrorsAllConfirmed", "Žiadne nepotvrdené závady", bbLocalizationPriority.UI, "HU:Nem kell megerősítendő hiba|DE:Keine zu bestätigenden Fehler|SK:Žiadne nepotvrdené závady|CZ:Žádné potvrzeno navrhované závady|RO:Nu trebuie să confirme erori");
        private static readonly bbLoc locFaultsErrorsUnknown = new bbLoc("Vehicle.FaultsErrorsUnknown", "Nie je známy aktuálny status závad", bbLocalizationPriority.UI, "HU:Nem ismert a hibalista státusza|DE:Status der Fehlerliste nicht bekannt|SK:Nie je známy aktuálny status závad|CZ:Není znám aktuální stav závad|RO:Starea ultimelor mesaje de eroare nu este cunoscută");
        private static readonly bbLoc locBtnErrorsList = new bbLoc("Vehicle.ErrorsList", "Zoznam chýb", bbLocalizationPriority.UI, "HU:Hibák|DE:Fehlerliste|SK:Zoznam chýb|CZ:Seznam chyb|RO:Lista erorilor");
        private static readonly bbLoc locBtnListPositions = new bbLoc("Vehicle.ListPositions", "Zoznam stotožnení GNSS a času", bbLocalizationPriority.UI, "HU:Helyadat-időspektrum lekérdezése|DE:Auszug der GNSS/Zeit-Positionen|SK:Zoznam stotožnení GNSS a času|CZ:Seznam ztotožnění GNSS a času|RO:Emparejeri GNSS/timp");
        private static readonly bbLoc locDownloadVehicleUnknown = new bbLoc("Tile.DownloadVehicleUnknown", "Neznámo kedy bolo vozidlo skutočne načítané", bbLocalizationPriority.UI, "HU:Nem ismert mikor volt a jármű utoljára olvasva|DE:Ungewiss wann das Fahrzeug zuletzt ausgelesen wurde|SK:Neznámo kedy bolo vozidlo skutočne načítané|CZ:Nejisté, kdy bylo vozidlo naposledy čteno|RO:nu trebuie să confirme erori");
        private static readonly bbLoc locDownloadVehicle = new bbLoc("Tile.DownloadVehicle", "[d] dní bez čítania vozidla", bbLocalizationPriority.UI, "HU:[d] nap óta nem lett a jármű olvasva|DE:[d] Tage nicht mehr eingelesen|SK:[d] dní bez čítania vozidla|CZ:[d] dní bez čítění vozidla|RO:Ultima citire:|[d] zile");
        /// <summary>
        /// renderVehicle passes three values: the rounded total of missing days, then the start and
        /// end of the latest gap found.
        /// </summary>
        private static readonly bbLoc locDownloadLastPartsFound = new bbLoc("Tile.DownloadLastPartsFound", "[d] dní bez záznamov v údajoch načítaných z vozidla od [ds] do [de]", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locDocTypeExpiredMsg1 = new bbLoc("Vehicle.DocTypeExpiredMsg1", "Platnosť STK skončila [d]", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locDocTypeExpiringMsg2 = new bbLoc("Vehicle.DocTypeExpiringMsg2", "Platnosť STK končí dnes", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locDocTypeExpiringMsg1 = new bbLoc("Vehicle.DocTypeExpiringMsg1", "Platnosť STK končí o [d] dní ([dt])", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locCalibrationStatusUnknown = new bbLoc("Vehicle.CalibrationStatusUnknown", "Nie je známy dátum kalibrácie", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locCalibrationStatusExpired = new bbLoc("Vehicle.CalibrationStatusExpired", "Platnosť kalibrácie skončila", bbLocalizationPriority.UI, "");
        private static readonly bbLoc locCalibrationStatusExpiring = new bbLoc("Vehicle.CalibrationStatusExpiring", "[d] dní do konca platnosti kalibrácie", bbLocalizationPriority.UI, "");

        /// <summary>
        /// Panels created once in InitControls; renderVehicle clears each one before refilling it.
        /// </summary>
        private uiObject? uiDashboardVehicleDataTile;
        private uiObject? uiDashboardVehicleFaultsTile;
        private uiObject? uiDashboardVehicleCalibrationTile;
        /// <summary>
        /// Summary of the vehicle on show; its Identity decides whether detailVehicle still belongs
        /// to it.
        /// </summary>
        private DashBoardVehicle? dashBoardVehicle;
        private uiText? uiTextVehicle;
        private uiText? uiTextFaults;
        private uiText? uiTextWarnings;
        private uiText? uiTextReport;
        private uiButton? uiBtnReport;
        /// <summary>
        /// Full record from the last successful load; reset to null when RenderDetail switches to a
        /// different vehicle.
        /// </summary>
        private Vehicle? detailVehicle;
        /// <summary>
        /// Last periodic action time that Animate has reacted to; starting at MinValue makes the
        /// first real timestamp trigger a refresh.
        /// </summary>
        private DateTime dtLastPeriodicAction = DateTime.MinValue;

        public Welmerio3VehicleTile(string? tag = null, uiStyle? style = null) : base(tag, style)
        {
            // Controls exist from construction on, so later renders only clear and refill panels
            // and never add new ones.
            InitControls();
        }

        /// <summary>
        /// Headings and panels are added alternately, each heading just before its panel; the last
        /// panel holds only the report button.
        /// </summary>
        private void InitControls()
        {
            SetCaption((string)locTextVehicle);
            this.AddText(out uiTextVehicle, (string)locTileVehicle);
            uiDashboardVehicleDataTile = this.AddObject();
            this.AddText(out uiTextFaults, (string)locFaultsErrors);
            uiDashboardVehicleFaultsTile = this.AddObject();
            this.AddText(out uiTextWarnings, (string)locDocumentValidityTitle);
            uiDashboardVehicleCalibrationTile = this.AddObject();
            this.AddText(out uiTextReport, (string)locTextSpecVehData);
            uiObject reportObject = this.AddObject();
            // The button is stored so that DoSetCaptions can retitle it after a caption change.
            uiBtnReport = reportObject.SendCaptionButton((string)locReGeneratePdf, RenderErrors, false, false, false, false);
        }

        /// <summary>
        /// The identity check runs before the field is overwritten. Showing the same vehicle again
        /// keeps the loaded record, while a different vehicle drops it so that old technical data
        /// never appears under the new one.
        /// </summary>
        public void RenderDetail(DashBoardVehicle vehicle)
        {
            if (dashBoardVehicle?.Identity != vehicle.Identity)
                detailVehicle = null;
            dashBoardVehicle = vehicle;
            // With no registration number, the caption falls back to the generic vehicle text.
            SetCaption(dashBoardVehicle.Identification?.VehicleRegistrationNumber ?? locTextVehicle.GetText());

            // The first pass has no record, so technical fields stay empty and the fault panel
            // shows the unknown-status text until the load completes.
            renderVehicle(vehicle, null);

            // RenderVehicle is async void, so this returns before the load finishes.
            RenderVehicle();
        }

        /// <summary>
        /// Being async void, it cannot report failures to callers, so every exception is caught; a
        /// failing load leaves the tile as last rendered.
        /// </summary>
        private async void RenderVehicle()
        {
            try
            {
                // Without a selected vehicle or a back-end client there is nothing to load.
                if (dashBoardVehicle == null || GetBackClient() == null)
                    return;

                // The identity is captured before the await, because RenderDetail or Animate may
                // replace dashBoardVehicle while the request is pending.
                var requestedIdentity = dashBoardVehicle.Identity;

                // Only the data part is requested; fault counts and dates still come from the
                // summary's EvaluationOverview.
                API_VehicleLoad_Response? vlr = await GetBackClient().VehicleLoad(new API_VehicleLoad_Request()
                {
                    Token = GetToken(),
                    VehicleIdentity = dashBoardVehicle.Identity,
                    Data = true,
                    Evaluation = false
                });

                // A reply for a vehicle that is no longer shown is discarded. For example, if
                // vehicle A is requested and vehicle B is selected before the reply, A's record is
                // not stored.
                if (vlr.Vehicle != null && dashBoardVehicle?.Identity == requestedIdentity)
                {
                    detailVehicle = vlr.Vehicle;
                    // This uses the field, which may already hold a newer summary of the same
                    // vehicle set by Animate.
                    renderVehicle(dashBoardVehicle, detailVehicle);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The parameter shadows the field. The summary supplies evaluation dates, identification,
        /// documents and the archived flag, and the optional record adds technical data, fault
        /// data, GNSS positions and downloaded periods.
        /// </summary>
        private void renderVehicle(DashBoardVehicle? dashBoardVehicle, Vehicle? vehicle)
        {
            VehicleEvaluationOverview? evaluationOverview = dashBoardVehicle?.EvaluationOverview;
            VehicleTechnicalData? vehicleTechnicalData = vehicle?.VehicleData?.TechnicalData;
            VehicleEventsAndFaults? eventsAndFaults = vehicle?.VehicleData?.EventsAndFaults;

            // MinValue marks a missing date and int.MaxValue an unknown day count, which later
            // checks test. The cast truncates, so a download 3.6 days ago gives 3.
            DateTime lastRead = evaluationOverview?.LastVehicleDownload ?? DateTime.MinValue;
            int lastReadDays = lastRead != DateTime.MinValue ? (int)(DateTime.UtcNow - lastRead).TotalDays : int.MaxValue;

            DateTime maxCalDate = evaluationOverview?.NextCalibrationDate ?? DateTime.MinValue;
            // Counts forward to the calibration date. Truncation makes 10.9 days ahead give 10,
            // and half a day overdue give 0 rather than -1.
            int maxCalDays = maxCalDate != DateTime.MinValue ? (int)(maxCalDate - DateTime.UtcNow).TotalDays : int.MaxValue;

            uiDashboardVehicleDataTile.Clear();
            uiDashboardVehicleDataTile.SendValue(locVehicleTitle.GetText(), dashBoardVehicle?.Identification?.VehicleRegistrationNumber);
            // VIN falls back to the record's identity when the summary has no identification
            // number.
            uiDashboardVehicleDataTile.SendValue("VIN:", dashBoardVehicle?.Identification?.VehicleIdentificationNumber ?? vehicle?.Identity);
            uiDashboardVehicleDataTile.SendValue(locTextIdentManufacturer.GetText(), vehicleTechnicalData?.Identification?.ManufacturerName);
            uiDashboardVehicleDataTile.SendValue(locTextIdentVehGen.GetText(), vehicleTechnicalData?.Identification?.VehicleGeneration);
            // MinValue counts as unset; this date is formatted as stored, without ToLocalTime.
            uiDashboardVehicleDataTile.SendValue(locTextIdentManufacturingDate.GetText(), vehicleTechnicalData?.Identification != null && vehicleTechnicalData.Identification.VehicleManufacturingDate != DateTime.MinValue
                ? vehicleTechnicalData.Identification.VehicleManufacturingDate.ToString(DateTimeFormat)
                : null);
            // The day count is compared with int.MaxValue only to learn whether a date exists.
            uiDashboardVehicleDataTile.SendValue(locMaxCalibrationDate.GetText(), maxCalDays != int.MaxValue ? maxCalDate.ToLocalTime().ToString(DateTimeFormat) : null);
            // Unlike the other dates, the last read uses DateTimeYearFormat.
            uiDashboardVehicleDataTile.SendValue(locLastRead.GetText(), lastReadDays != int.MaxValue ? lastRead.ToLocalTime().ToString(DateTimeYearFormat) : null);

            // documents
            VehicleDocuments? documents = dashBoardVehicle?.Documents ?? vehicle?.Documents;
            // documents comes from the summary, and from the record only when the summary's
            // documents are null. The list collects the rows shown below the identity block.
            List<(string docType, string docValidValue)> docEntries = [];
            DateTime? docDate;

            // A null or MinValue date is skipped, so each of the three document rows appears only
            // when it has a real date.
            docDate = documents?.StkValidUntil;
            if (docDate != null && docDate != DateTime.MinValue) docEntries.Add((locDocTypeSTK.GetText(), locDocTypeValidMsg1.GetText(null, [bbLocParam.Text(((DateTime)docDate).ToLocalTime().ToString(DateTimeFormat))])));
            docDate = documents?.EmissionValidUntil;
            if (docDate != null && docDate != DateTime.MinValue) docEntries.Add((locDocTypeSME.GetText(), locDocTypeValidMsg1.GetText(null, [bbLocParam.Text(((DateTime)docDate).ToLocalTime().ToString(DateTimeFormat))])));
            docDate = documents?.ServiceDate;
            // The service date shows as a bare date rather than a valid-until message.
            if (docDate != null && docDate != DateTime.MinValue) docEntries.Add((locDocTypeService.GetText(), ((DateTime)docDate).ToLocalTime().ToString(DateTimeFormat)));

            // The separator strip is added only when at least one document row follows it.
            if (docEntries.Count > 0)
            {
                uiDashboardVehicleDataTile.SendValueStrip();
                foreach (var doc in docEntries)
                {
                    var (docType, docValidValue) = doc;
                    uiDashboardVehicleDataTile.SendValue(docType, docValidValue);
                }
            }

            // The edit button is always added, after its own strip, whether or not documents
            // exist.
            uiDashboardVehicleDataTile.SendValueStrip();
            uiDashboardVehicleDataTile.SendCaptionButton(locBtnEditVehicle.GetText(), Edit, false, false, false, false);

            // archived
            bool archived = dashBoardVehicle?.Archived ?? vehicle?.Archived ?? false;
            // The flag comes from the summary when set there, else from the record, else false.
            // The archive time exists only in the record, so before the load finishes the unknown
            // text is shown.
            if (archived)
            {
                DateTime archivedTime = vehicle?.ArchivedTime ?? DateTime.MinValue;
                uiDashboardVehicleDataTile.SendValue(
                    archivedTime != DateTime.MinValue ? locArchivedAt.GetText(null, [bbLocParam.Text(archivedTime.ToLocalTime().ToString(DateTimeFormat))]) : locUnknown.GetText(),
                    TileExtensions.WarningColor, false);
            }

            // errors
            uiDashboardVehicleFaultsTile.Clear();
            // Active and in-progress faults both count as open. For example, 2 active, 1 in
            // progress and 4 solved give amount 3 and solved 4, which selects the combined
            // message.
            int amount = (evaluationOverview?.ErrorsActive ?? 0) + (evaluationOverview?.ErrorsInprogress ?? 0);
            int solved = evaluationOverview?.ErrorsSolved ?? 0;

            if (amount > 0)
            {
                // With open faults, the message itself is the button that opens the fault list.
                uiDashboardVehicleFaultsTile.SendCaptionButton(solved > 0 ? locFaultsErrorsUnconfirmedSolved.GetText(null, [bbLocParam.Number(amount, null), bbLocParam.Number(solved, null)]) : locFaultsErrorsUnconfirmed.GetText(null, [bbLocParam.Number(amount, null)]),
                    RenderFaults, false, true, false, false);
            }
            else
            {
                // Messages are chosen in priority order: solved faults only, then all confirmed
                // (only once the record's fault data is loaded), else unknown status.
                if (solved > 0)
                    uiDashboardVehicleFaultsTile.SendValue(locFaultsErrorsSolvedOnly.GetText(null, [bbLocParam.Number(solved, null)]), null, false);
                else if (eventsAndFaults != null)
                    uiDashboardVehicleFaultsTile.SendValue(locFaultsErrorsAllConfirmed.GetText(), null, false);
                else
                    uiDashboardVehicleFaultsTile.SendValue(locFaultsErrorsUnknown.GetText(), null, false);

                // Without open faults, a separate list button is still offered.
                uiDashboardVehicleFaultsTile.SendCaptionButton(locBtnErrorsList.GetText(), RenderFaults, false, false, false, false);
            }

            // gnssPositions
            if (vehicle?.VehicleData?.GNSSPositionsInternal.Dictionary.Count > 0)
                uiDashboardVehicleFaultsTile.SendCaptionButton(locBtnListPositions.GetText(), RenderPositions, false, false, false, false);

            // download warning
            uiDashboardVehicleCalibrationTile.Clear();
            // Records whether any warning went into the third panel; if none did, a single
            // all-clear line is added at the end.
            bool somethingToShow = false;

            // No known download date gives a button that leads back to the overview.
            if (lastReadDays == int.MaxValue)
            {
                uiDashboardVehicleCalibrationTile.SendCaptionButton(locDownloadVehicleUnknown.GetText(), GoBack, false, true, false, false);
                somethingToShow = true;
            }
            else if (lastReadDays >= Welmerio3Main.GetBackConfiguration().VehicleDownloadWarnDays)
            {
                // A warning appears at or above the configured threshold. For example, with
                // VehicleDownloadWarnDays at 28, a read 30 days ago shows 30.
                uiDashboardVehicleCalibrationTile.SendCaptionButton(locDownloadVehicle.GetText(null, [bbLocParam.Number(lastReadDays, null)]), GoBackUpper, false, true, false, false);
                somethingToShow = true;
            }

            // Downloaded periods come only from the record; finding gaps needs at least two
            // periods.
            List<SmallTimeInterval>? intervals = vehicle?.VehicleData?.DownloadedPeriodsInternal.Items;
            if (intervals != null && intervals.Count > 1)
            {

                // The null-forgiving casts require every period to have both TimeBegin and TimeEnd
                // set; a null there throws.
                List<SmallTimeInterval> ordered = intervals
                    .OrderBy(p => (DateTime)p.TimeBegin!)
                    .ToList();

                // Only the positive gaps between consecutive periods are summed, so overlaps add
                // nothing, and lastEnd and nextBegin keep the latest gap. For example, periods
                // 1–5, 4–8, 10–12 and 15–20 give gaps of 2 and 3 days: a total of 5, reported with
                // dates 12 and 15.
                double missingDays = 0;
                DateTime lastEnd = DateTime.MinValue, nextBegin = DateTime.MinValue;
                for (int i = 0; i < ordered.Count - 1; i++)
                {
                    DateTime intEnd = (DateTime)ordered[i].TimeEnd!;
                    DateTime nextBeginPeriod = (DateTime)ordered[i + 1].TimeBegin!;
                    if (nextBeginPeriod > intEnd)
                    {
                        missingDays += (nextBeginPeriod - intEnd).TotalDays;
                        lastEnd = intEnd;
                        nextBegin = nextBeginPeriod;
                    }
                }

                // Math.Round rounds halves to even, so 0.5 becomes 0 and shows nothing, 0.6
                // becomes 1, and 1.5 becomes 2.
                int missingDaysInt = (int)Math.Round(missingDays);
                if (missingDaysInt >= 1)
                {
                    // The gap message is a button that opens the fault list.
                    uiDashboardVehicleCalibrationTile.SendCaptionButton(
                        locDownloadLastPartsFound.GetText(null, [bbLocParam.Number(missingDaysInt, null),
                            bbLocParam.Text(lastEnd.ToLocalTime().ToString(DateTimeFormat)),
                            bbLocParam.Text(nextBegin.ToLocalTime().ToString(DateTimeFormat))]
                        ), RenderFaults, false, true, false, false
                    );
                    somethingToShow = true;
                }
            }

            // documents
            foreach ((string documentName, DateTime validUntil) in VehicleDocumentHelper.TitlesAndDates(documents))
            {
                // Days to expiration truncate toward zero, so 20 hours left gives 0.
                TimeSpan timeSpan = validUntil - DateTime.UtcNow;
                int daysToExpiration = (int)timeSpan.TotalDays;

                // STK is recognised by comparing the display name with the localized STK title, so
                // TitlesAndDates must produce that same text in the current language.
                bool isSTK = documentName == locDocTypeSTK.GetText();

                // A date equal to the current moment already counts as expired.
                if (validUntil <= DateTime.UtcNow) // expired
                {
                    uiDashboardVehicleCalibrationTile.SendCaptionButton(
                        isSTK ? locDocTypeExpiredMsg1.GetText(null, [bbLocParam.Text(validUntil.ToLocalTime().ToString(DateTimeFormat))]) : $"{locPrefixDocType.GetText()} '{documentName}' {locSuffixTypeExpiredMsg2.GetText()}.",
                        Edit, false, true, false, false
                    );
                    somethingToShow = true;
                }
                else if (daysToExpiration <= Welmerio3Main.GetBackConfiguration().DocumentWarnDays) // not expired, but soon
                {
                    // This branch covers documents that are not yet expired but fall within
                    // DocumentWarnDays. A day count of 0 means less than a full day remains, so
                    // the expires-today wording is used instead of a day count.
                    uiDashboardVehicleCalibrationTile.SendCaptionButton(
                        isSTK ?

                            (daysToExpiration != 0 ? locDocTypeExpiringMsg1.GetText(null, [bbLocParam.Number(daysToExpiration, null), bbLocParam.Text(validUntil.ToLocalTime().ToString(DateTimeFormat))]) : locDocTypeExpiringMsg2.GetText()) :

                            (daysToExpiration != 0 ? $"{locPrefixDocType.GetText()} '{documentName}' {locSuffixTypeExpiringMsg2.GetText(null, [bbLocParam.Number(daysToExpiration, null)])}" : $"{locPrefixDocType.GetText()} '{documentName}' {locSuffixTypeExpiringMsg3.GetText()}"),
                        Edit, false, true, false, false
                    );
                    somethingToShow = true;
                }
            }


            // calibration
            if (maxCalDays == int.MaxValue)
            {
                // The calibration checks are exclusive and reuse maxCalDays from the top; an
                // unknown date is reported first.
                uiDashboardVehicleCalibrationTile.SendValue(locCalibrationStatusUnknown.GetText(), TileExtensions.WarningColor, false);
                somethingToShow = true;
            }
            else if (maxCalDays < 0)
            {
                // maxCalDays becomes negative only after at least one full day past due, because
                // of truncation.
                uiDashboardVehicleCalibrationTile.SendValue(locCalibrationStatusExpired.GetText(), TileExtensions.WarningColor, false);
                somethingToShow = true;
            }
            else if (maxCalDays <= Welmerio3Main.GetBackConfiguration().CalibrationWarnDays)
            {
                // For example, with CalibrationWarnDays at 30, a calibration due in 12 days shows
                // 12.
                uiDashboardVehicleCalibrationTile.SendValue(locCalibrationStatusExpiring.GetText(null, [bbLocParam.Number(maxCalDays, null)]), TileExtensions.WarningColor, false);
                somethingToShow = true;
            }

            // With no warnings, the all-confirmed text is reused as the panel's all-clear line.
            if (!somethingToShow)
                uiDashboardVehicleCalibrationTile.SendValue(locFaultsErrorsAllConfirmed.GetText(), null, false);

            // refresh
            Invalidate();
        }

        /// <summary>
        /// Panel texts are fixed at render time, so after the headings and button are retitled, the
        /// tile renders again to pick up new texts. The null check skips this part while the panels
        /// do not exist yet.
        /// </summary>
        protected override void DoSetCaptions()
        {
            SetCaption(dashBoardVehicle?.Identification?.VehicleRegistrationNumber ?? locTextVehicle.GetText());
            if (uiDashboardVehicleDataTile == null)
                return;

            uiTextVehicle.Setup.Text(locTileVehicle.GetText());
            uiTextFaults.Setup.Text(locFaultsErrors.GetText());
            uiTextWarnings.Setup.Text(locDocumentValidityTitle.GetText());
            uiTextReport.Setup.Text(locTextSpecVehData.GetText());
            uiBtnReport.Setup.Caption(locReGeneratePdf.GetText());

            if (dashBoardVehicle != null)
                renderVehicle(dashBoardVehicle, detailVehicle);
        }

        /// <summary>
        /// Polls the periodic action time on every call. When it changes, the tile takes the same
        /// vehicle's fresh summary from the current dashboard and re-renders with the cached
        /// record, which is not reloaded here. If the vehicle is missing from the dashboard, the
        /// old summary stays.
        /// </summary>
        public override void Animate(uiAnimationContext ac)
        {
            base.Animate(ac);

            if (dashBoardVehicle == null)
                return;


            if (Welmerio3Main.GetLastPeriodicActionTime() != dtLastPeriodicAction)
            {
                dtLastPeriodicAction = Welmerio3Main.GetLastPeriodicActionTime();
                DashBoard? db = Welmerio3Main.GetActualDashboard();
                DashBoardVehicle? dbv = db?.Vehicles?.FirstOrDefault(a => a.Identity == dashBoardVehicle.Identity);
                if (dbv != null)
                {
                    dashBoardVehicle = dbv;
                    renderVehicle(dashBoardVehicle, detailVehicle);
                }

            }
        }

        /// <summary>
        /// Fetches the record again; the tile re-renders only when the load succeeds for the
        /// vehicle still on show.
        /// </summary>
        public override void Reload()
        {
            RenderVehicle();
        }

        // wrappers for button events

        private void Edit(uiButton o)
        {
            // The button handlers do nothing until a vehicle has been shown.
            if (dashBoardVehicle == null)
                return;

            GetParentPage()?.RenderDetail(dashBoardVehicle);
        }

        private void RenderFaults(uiButton o)
        {
            if (dashBoardVehicle == null)
                return;

            // The fault list is opened by identity alone.
            GetParentPage()?.RenderFaults(dashBoardVehicle.Identity);
        }

        private void RenderPositions(uiButton o)
        {
            if (dashBoardVehicle == null)
                return;

            // Positions are requested for the vehicle with every other argument left null.
            GetParentPage()?.RenderPositions(dashBoardVehicle.Identity, null, null, null);
        }

        private void RenderErrors(uiButton o)
        {
            // The report title is the registration number, or the identity when there is none.
            if (dashBoardVehicle != null)
                GetParentPage()?.RenderErrors(dashBoardVehicle.Identity, dashBoardVehicle.Identification?.VehicleRegistrationNumber ?? dashBoardVehicle.Identity);
        }

        private void GoBack(uiButton o)
        {
            // The unknown-download button leads back to the overview.
            GetParentPage()?.RenderOverview();
        }

        private void GoBackUpper(uiButton o)
        {
            // The overdue-download button also leads back to the overview, the same target as
            // GoBack.
            GetParentPage()?.RenderOverview();
        }
    }
}
