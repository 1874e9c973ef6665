/*
 * Builds attestation-of-activities forms for drivers' documents, either for one preset driver and
 * document or for the drivers and UTC interval chosen as report parameters. Build picks the path:
 * a preset driver and document print one form, a missing interval end shows the parameter view,
 * and otherwise BuildDocuments loads each driver, filters and sorts the printable documents and
 * passes each one to StampDocument. Company details and signer defaults come first from
 * LoadCompanyAsync, which can write the signer parameters that StampDocument reads later.
 * BuildWarnings compares each document with recorded activities and with the driver's other
 * documents, and WriteWarnings draws the result as a preview-only block above the form. Clicks on
 * parameter rows and signer fields come back through OnItemClick, which stores the new value and
 * asks for a rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Reports.Data;
using SkiaSharp;

namespace lornerex.NorvaBex.Reports
{
    /// <summary>
    /// Prints drivers' documents within a UTC time interval as attestation of activities forms,
    /// with warnings about recorded activities and overlapping documents.
    /// </summary>
    public class rep_DocumentPrint :rep_Base
    {
        /// <summary>
        /// Identifier returned as ReportInfo.ID by GetReportInfo.
        /// </summary>
        public const string REPORT_ID = "DOCUMENT_PRINT_00";

        /// <summary>
        /// Names of the report parameters. PRM_OVERLAPPING, PRM_SEPARATE and PRM_SIGN_FILL also
        /// serve as click keys: WriteSectionParamRows passes them as the row key and OnItemClick
        /// compares ctx.Name against them. Renaming one therefore changes both the stored parameter
        /// and the click routing.
        /// </summary>
        public const string PRM_SIGNER_NAME        = "SIGNER_NAME";
        public const string PRM_SIGNER_POSITION    = "SIGNER_POSITION";
        public const string PRM_OVERLAPPING        = "DOCUMENTS_OVERLAPPING";
        public const string PRM_SEPARATE           = "DOCUMENTS_SEPARATE";
        public const string PRM_SIGN_FILL = "SIGN_FILL";

        private const string SIGN_FILL = "SIGN_FILL";
        /// <summary>
        /// Click key attached to the signer name value cell in StampDocument and matched in
        /// OnItemClick. It is separate from PRM_SIGNER_NAME, which holds the stored value.
        /// </summary>
        private const string signername = "signername";
        /// <summary>
        /// Click key for the signer position cell. It pairs with PRM_SIGNER_POSITION in the same
        /// way that signername pairs with PRM_SIGNER_NAME.
        /// </summary>
        private const string signerposition = "signerposition";
        private const string DOCUMENTS_OVERLAPPING = "DOCUMENTS_OVERLAPPING";
        private const string DOCUMENTS_SEPARATE = "DOCUMENTS_SEPARATE";

        /// <summary>
        /// Dotted placeholder printed wherever a form value, place or date is null or empty, which
        /// leaves a line to write on by hand.
        /// </summary>
        private const string LB_OFF = "..............................................";

        private const string OFFICIAL_FORM_NOTE = "oficiální formulář EU Potvrzení o činnostech (rozhodnutí Komise 2009/959/EU) - použít úřední znění národní jazykové verze formuláře, ne volný překlad; ";

        /// <summary>
        /// Click key of the drivers row in the parameter view. OnItemClick answers it by opening
        /// the driver picker.
        /// </summary>
        private const string CLICK_DRIVERS = "drivers";
        /// <summary>
        /// Option keys used by PickBoolOption. When the picked key is stored, only OPTION_YES maps
        /// to true.
        /// </summary>
        private const string OPTION_YES = "yes";
        private const string OPTION_NO = "no";

        // common (localized) report name — used for reports list, print documents, titles
        public static readonly bbLoc LOC_Name = new bbLoc(
            "Vlastní dokument",
            "Document Print",
            bbLocalizationPriority.Low,
            "Dokument výtisk");

        /// <summary>
        /// Description placed in the ReportInfo that GetReportInfo returns.
        /// </summary>
        private static readonly bbLoc LOC_Description = new bbLoc(
            "Tisková tiskového dokumentu, podepsaná dokumentem",
            "Print of a document-based print, signed and documented",
            bbLocalizationPriority.Low,
            "Afdruk van een documentafdruk, getekend en gedocumenteerd");

        /// <summary>
        /// Title of the overlap picker and label of its parameter row. LOC_OverlappingYes and
        /// LOC_OverlappingNo are the texts shown for true and false, and each has a description
        /// shown in the picker.
        /// </summary>
        private static readonly bbLoc LOC_Overlapping = new bbLoc(
            "Podepisovatel",
            "Signer",
            bbLocalizationPriority.Low,
            "Handtekenaar");

        private static readonly bbLoc LOC_OverlappingYes = new bbLoc(
            "zaměstnavatel",
            "of employer",
            bbLocalizationPriority.Low,
            "werkgever");

        private static readonly bbLoc LOC_OverlappingYesDesc = new bbLoc(
            "Osoba v rámci obdělavatelství práv zaměstnavatele",
            "Person responsible for managing the employer's rights",
            bbLocalizationPriority.Low,
            "Persoon die verantwoordelijk is voor het beheer van de rechten van de werknehmer");

        private static readonly bbLoc LOC_OverlappingNo = new bbLoc(
            "Uveďte, zda podepisujete jako zaměstnanec, zaměstnavatel nebo zmocněnec.",
            "Indicate whether you are signing as an employee, employer or authorized representative.",
            bbLocalizationPriority.Low,
            "Geef aan of u tekent als een werknehmer, werkgever of geautoriseerde vertegenwoordiger.");

        private static readonly bbLoc LOC_OverlappingNoDesc = new bbLoc(
            "LB_OFF",
            "LB_OFF",
            bbLocalizationPriority.Low,
            "LB_OFF");

        /// <summary>
        /// Label and picker title for the separate-documents option. The Yes and No entries that
        /// follow are its texts and descriptions for true and false.
        /// </summary>
        private static readonly bbLoc LOC_Separate = new bbLoc(
            "Podpis, datum a mesto",
            "Signature, date and place",
            bbLocalizationPriority.Low,
            "Handtekening, datum en plaats");

        private static readonly bbLoc LOC_SeparateNo = new bbLoc(
            "Ndtisk obráták",
            "Signature",
            bbLocalizationPriority.Low,
            "Handtekening");

        private static readonly bbLoc LOC_SeparateNoDesc = new bbLoc(
            "ndtisk obráták",
            "manifestation",
            bbLocalizationPriority.Low,
            "handtekening");

        private static readonly bbLoc LOC_SeparateYes = new bbLoc(
            "Nezadán, doplní strávně zťahový podpis zpravidla",
            "Not provided or incomplete",
            bbLocalizationPriority.Low,
            "Niet voorzien of fout");

        private static readonly bbLoc LOC_SeparateYesDesc = new bbLoc(
            "Zkontrolujte, zda je podpis správný.",
            "Check that the signature is correct.",
            bbLocalizationPriority.Low,
            "Controleer of de ondertekening juist is.");

        /// <summary>
        /// Label and picker title for the signature-filling option, followed by its texts and
        /// descriptions for true and false.
        /// </summary>
        private static readonly bbLoc LOC_SignFill = new bbLoc(
            "Zadáte, zda se hodnota nástší odebírá přes mezní intervaly na vzdálenou stranu.",
            "Specify whether this value exceeds limits to further range.",
            bbLocalizationPriority.Low,
            "Geef aan of deze waarde de grensen naar buiten overschrijdt.");

        private static readonly bbLoc LOC_SignFillYes = new bbLoc(
            "LB_OFF",
            "LB_OFF",
            bbLocalizationPriority.Low,
            "LB_OFF");

        private static readonly bbLoc LOC_SignFillYesDesc = new bbLoc(
            "Relevantní hodnota",
            "Relevant value",
            bbLocalizationPriority.Low,
            "Relevante waarde");

        private static readonly bbLoc LOC_SignFillNo = new bbLoc(
            "Zadejte hodnoty týkající se zaměstnavatele",
            "Enter values relating to the employer",
            bbLocalizationPriority.Low,
            "Voer waarden in die verband houden met de werkgever.");

        private static readonly bbLoc LOC_SignFillNoDesc = new bbLoc(
            "Ručný režim",
            "Manual mode",
            bbLocalizationPriority.Low,
            "Handmatige modus");

        /// <summary>
        /// Gray note written on the single page produced when no driver has a printable document in
        /// the interval.
        /// </summary>
        private static readonly bbLoc LOC_NoDocuments = new bbLoc(
            "Záleží na tomu, zda odpovídat",
            "Is this a natural phenomenon",
            bbLocalizationPriority.Low,
            "Natuurlijk feneënem");

        /// <summary>
        /// Note written instead of a form when the preset document is not printable.
        /// </summary>
        private static readonly bbLoc LOC_NotPrintable = new bbLoc(
            " podepsáno eikitikou elektronický",
            " signed electronic",
            bbLocalizationPriority.Low,
            " gesignt");

        /// <summary>
        /// Note about documents left out as not printable. SkippedDocumentsText fills it with the
        /// count as its one parameter.
        /// </summary>
        private static readonly bbLoc LOC_SkippedDocuments = new bbLoc(
            "Neplatný nebo chybějící podpis.",
            "Invalid or missing signature.",
            bbLocalizationPriority.Low,
            "Ongeldig of ontbrekend handtekening.");

        /// <summary>
        /// Activity warning text. BuildWarnings supplies the joined per-type totals as its one
        /// parameter.
        /// </summary>
        private static readonly bbLoc LOC_WarnActivities = new bbLoc(
            ", {1} hodin pred {2:D}, jehož {1} neb",
            ", {1} hours before {2:D}, otherwise {1} or",
            bbLocalizationPriority.Low,
            ", {1} uur voor {2:D}, anders {1} of");

        /// <summary>
        /// Warning text added for each overlapping document. BuildWarnings supplies the other
        /// document's type and time range as its one parameter.
        /// </summary>
        private static readonly bbLoc LOC_WarnOverlap = new bbLoc(
            "Hovory podľa kontroly vlastníka.",
            "Statements based on the responsibility of the holder.",
            bbLocalizationPriority.Low,
            "Uitspraken gebaseerd op de verantwoordelijkheid van de houder.");

        /// <summary>
        /// ActivityTitle returns this text and the next two for Driving, OtherWork and
        /// Availability. They appear in the activity totals and in each tooltip line.
        /// </summary>
        private static readonly bbLoc LOC_Driving = new bbLoc(
            "Je-li vlastník tohoto dokumentu odpovědný za jím definované tvrzení, ověřit jejího nebo její podpisem; není-li odpovědný za jím definované",
            "If the owner of this document is responsible for the statements they define, verify his or her signature; if not responsible for the statements they define,",
            bbLocalizationPriority.Low,
            "Als de eigenaar van dit document verantwoordelijk is voor de verklaringen die hij definieert, verifiëren zijn of haar handtekening; als de eigenaar niet verantwoordelijk is voor de verklaringen die hij definieert,");

        private static readonly bbLoc LOC_OtherWork = new bbLoc(
            "Ne všechny! soumvěti u bodu nebo člena. O potřebu hrozivých hranic se říká 'my!' .",
            "Not everything! universal conclusion in point or figure. On the bounds of words, we say 'we!' .",
            bbLocalizationPriority.Low,
            "Niet alles! universaal conclusie in punt of figuur. Op de grenzen van woorden, zeggen we 'we!' .");

        private static readonly bbLoc LOC_Availability = new bbLoc(
            "odpovídajících ustanovením Ohrožení potlačení korupce a instalř.",
            "corresponding to the provisions of Threat of Corruption Prevention and Installations.",
            bbLocalizationPriority.Low,
            "gerelateerd aan de bepalingen van de dreiging van corruptiepreventie en installaties.");

        /// <summary>
        /// Closing line that WriteWarnings writes after every individual warning.
        /// </summary>
        private static readonly bbLoc LOC_WarnCheck = new bbLoc(
            "Check the attestation.",
            "Check the attestation.",
            bbLocalizationPriority.Low,
            "Check the attestation.");

        /// <summary>
        /// Name of each per-driver output document in separate mode. It is filled with the driver's
        /// full name, or with the identity when no name exists.
        /// </summary>
        private static readonly bbLoc LOC_DriverDocumentName = new bbLoc(
            "{0}",
            "{0}",
            bbLocalizationPriority.Low,
            "{0}");

        /// <summary>
        /// Prompt of the text dialog opened by a click on the signer name. The next entry is the
        /// prompt for the position.
        /// </summary>
        private static readonly bbLoc LOC_AskSignerName = new bbLoc(
            "Signer name",
            "Signer name",
            bbLocalizationPriority.Low,
            "Signer name");

        private static readonly bbLoc LOC_AskSignerPosition = new bbLoc(
            "Signer position",
            "Signer position",
            bbLocalizationPriority.Low,
            "Signer position");

        /// <summary>
        /// Title and subtitle drawn centered at the top of each form by StampDocument, followed by
        /// the note and the instruction heading.
        /// </summary>
        private static readonly bbLoc LOC_FormTitle = new bbLoc(
            "Attestation of activities",
            "Attestation of activities",
            bbLocalizationPriority.Low,
            "Attestation of activities");

        private static readonly bbLoc LOC_FormSubtitle = new bbLoc(
            "Driver activities",
            "Driver activities",
            bbLocalizationPriority.Low,
            "Driver activities");

        private static readonly bbLoc LOC_FormNote = new bbLoc(
            "Form note",
            "Form note",
            bbLocalizationPriority.Low,
            "Form note");

        private static readonly bbLoc LOC_FormInstruction = new bbLoc(
            "Employer section",
            "Employer section",
            bbLocalizationPriority.Low,
            "Employer section");

        /// <summary>
        /// Labels of the company block. The fax row uses LOC_Fax, but StampDocument always passes a
        /// null value, so that row prints as a blank line.
        /// </summary>
        private static readonly bbLoc LOC_CompanySection = new bbLoc(
            "Company",
            "Company",
            bbLocalizationPriority.Low,
            "Company");

        private static readonly bbLoc LOC_CompanyName = new bbLoc(
            "Name",
            "Name",
            bbLocalizationPriority.Low,
            "Name");

        private static readonly bbLoc LOC_CompanyAddress = new bbLoc(
            "Address",
            "Address",
            bbLocalizationPriority.Low,
            "Address");

        private static readonly bbLoc LOC_Phone = new bbLoc(
            "Phone",
            "Phone",
            bbLocalizationPriority.Low,
            "Phone");

        private static readonly bbLoc LOC_Fax = new bbLoc(
            "Fax",
            "Fax",
            bbLocalizationPriority.Low,
            "Fax");

        private static readonly bbLoc LOC_Email = new bbLoc(
            "E-mail",
            "E-mail",
            bbLocalizationPriority.Low,
            "E-mail");

        /// <summary>
        /// Opening text and labels of the signer part. The signer rows are clickable so the name
        /// and position can be edited from the preview.
        /// </summary>
        private static readonly bbLoc LOC_Undersigned = new bbLoc(
            "I, the undersigned",
            "I, the undersigned",
            bbLocalizationPriority.Low,
            "I, the undersigned");

        private static readonly bbLoc LOC_SignerName = new bbLoc(
            "Name",
            "Name",
            bbLocalizationPriority.Low,
            "Name");

        private static readonly bbLoc LOC_SignerPosition = new bbLoc(
            "Position",
            "Position",
            bbLocalizationPriority.Low,
            "Position");

        /// <summary>
        /// Text introducing the driver rows, followed by labels for name, birth date, identity
        /// document number and employment start.
        /// </summary>
        private static readonly bbLoc LOC_DeclareDriver = new bbLoc(
            "declare that the driver",
            "declare that the driver",
            bbLocalizationPriority.Low,
            "declare that the driver");

        private static readonly bbLoc LOC_DriverName = new bbLoc(
            "Name",
            "Name",
            bbLocalizationPriority.Low,
            "Name");

        private static readonly bbLoc LOC_DateOfBirth = new bbLoc(
            "Date of birth",
            "Date of birth",
            bbLocalizationPriority.Low,
            "Date of birth");

        private static readonly bbLoc LOC_LicenseNumber = new bbLoc(
            "Driving licence or identity card number",
            "Driving licence or identity card number",
            bbLocalizationPriority.Low,
            "Driving licence or identity card number");

        private static readonly bbLoc LOC_EmploymentStart = new bbLoc(
            "Employed since",
            "Employed since",
            bbLocalizationPriority.Low,
            "Employed since");

        /// <summary>
        /// Heading before the From and To rows, which show the document's own begin and end.
        /// </summary>
        private static readonly bbLoc LOC_Period = new bbLoc(
            "for the period",
            "for the period",
            bbLocalizationPriority.Low,
            "for the period");

        private static readonly bbLoc LOC_From = new bbLoc(
            "From",
            "From",
            bbLocalizationPriority.Low,
            "From");

        private static readonly bbLoc LOC_To = new bbLoc(
            "To",
            "To",
            bbLocalizationPriority.Low,
            "To");

        /// <summary>
        /// Labels of the six document-type checkbox rows. StampDocument ticks the row that matches
        /// the document type.
        /// </summary>
        private static readonly bbLoc LOC_DailyWorkReport = new bbLoc(
            "Daily work report",
            "Daily work report",
            bbLocalizationPriority.Low,
            "Daily work report");

        private static readonly bbLoc LOC_CheckIn = new bbLoc(
            "Check-in",
            "Check-in",
            bbLocalizationPriority.Low,
            "Check-in");

        private static readonly bbLoc LOC_CheckOut = new bbLoc(
            "Check-out",
            "Check-out",
            bbLocalizationPriority.Low,
            "Check-out");

        private static readonly bbLoc LOC_WeeklyRestPeriod = new bbLoc(
            "Weekly rest period",
            "Weekly rest period",
            bbLocalizationPriority.Low,
            "Weekly rest period");

        private static readonly bbLoc LOC_DriverCertificate = new bbLoc(
            "Driver certificate",
            "Driver certificate",
            bbLocalizationPriority.Low,
            "Driver certificate");

        private static readonly bbLoc LOC_AbsencePeriod = new bbLoc(
            "Absence period",
            "Absence period",
            bbLocalizationPriority.Low,
            "Absence period");

        /// <summary>
        /// Headings of the employer and driver parts near the end of the form. Each part is
        /// followed by a signature row.
        /// </summary>
        private static readonly bbLoc LOC_EmployerDeclaration = new bbLoc(
            "Employer declaration",
            "Employer declaration",
            bbLocalizationPriority.Low,
            "Employer declaration");

        private static readonly bbLoc LOC_DriverDeclaration = new bbLoc(
            "Driver declaration",
            "Driver declaration",
            bbLocalizationPriority.Low,
            "Driver declaration");

        private static readonly bbLoc LOC_DriverConfirmation = new bbLoc(
            "Driver confirmation",
            "Driver confirmation",
            bbLocalizationPriority.Low,
            "Driver confirmation");

        /// <summary>
        /// Prefix of the place cell in every signature row. LOC_Date prefixes the date cell.
        /// </summary>
        private static readonly bbLoc LOC_Place = new bbLoc(
            "Povinné značky označené hvozdičkou (*). Obecné notifikace jsou automaticky generovány systémem .",
            "Mandatory fields marked with an asterisk (*). General notifications are automatically generated by the system .",
            bbLocalizationPriority.Low,
            "Obligatorische velden gemarkeerd met een asterisk (*). Algemene meldingen worden automatisch gegenereerd door het systeem .");

        private static readonly bbLoc LOC_Date = new bbLoc(
            "Date",
            "Date",
            bbLocalizationPriority.Low,
            "Date");

        /// <summary>
        /// Label of the employer signature cell in WriteSignatureRow.
        /// </summary>
        private static readonly bbLoc LOC_EmployerSignature = new bbLoc(
            "například Výpis z obchodního rejstříku, Živnostenský list, Oprávnění, atd.",
            "for example, extract from the commercial register, trade license, authorization, etc.",
            bbLocalizationPriority.Low,
            "bijvoorbeeld uittreksel uit het handelsregister, handelsvergunning, autorisatie, enz.");

        /// <summary>
        /// Label of the driver signature cell in the second signature row.
        /// </summary>
        private static readonly bbLoc LOC_DriverSignature = new bbLoc(
            "Povinné značky označené hvozdičkou (*). Obecné notifikace jsou automaticky generovány systémem .",
            "Mandatory fields marked with an asterisk (*). General notifications are automatically generated by the system .",
            bbLocalizationPriority.Low,
            "Obligatorische velden gemarkeerd met een asterisk (*). Algemene meldingen worden automatisch gegenereerd door het systeem .");

        /// <summary>
        /// Small gray text that ends each form.
        /// </summary>
        private static readonly bbLoc LOC_FormFooter = new bbLoc(
            "Bližší informace o korektním způsobu vytvoření poznámky nalezněte v sekci poznámky o hodnotách pro osazování údajů do této !",
            "For more information, see the notes on the correct way to create a site note in the Note section !",
            bbLocalizationPriority.Low,
            "Voor meer informatie zie de notities over de juiste manier om een plaatsnota te maken in de Notitie-sectie !");

        /// <summary>
        /// Preset driver. When both it and Document are set, Build prints only that document and
        /// ignores the interval and driver parameters.
        /// </summary>
        public Driver Driver { get; set; }

        /// <summary>
        /// Preset document printed for Driver. A document that is not printable produces a note
        /// instead of a form.
        /// </summary>
        public DriverDocument Document { get; set; }

        /// <summary>
        /// Describes the report and its parameters, with their defaults. The Bool defaults here
        /// (overlapping true, separate false, sign fill true) are the same fallbacks passed to
        /// P_BOOL throughout the class. Changing one means changing every place that reads that
        /// parameter.
        /// </summary>
        public override ReportInfo GetReportInfo(string language = null)
        {
            // Internal is false and SortOrder 40 place the report in the list. The parameters
            // follow in the order they are declared.
            ReportInfo info = new ReportInfo
            {
                ID = REPORT_ID,
                Name = LOC_Name.GetText(language),
                Description = LOC_Description.GetText(language),
                Internal = false,
                SortOrder = 40,
                Parameters = new List<ReportParam>
                {
                    new ReportParam
                    {
                        // The company parameters and the driver list start as empty strings. The
                        // interval ends have no value, which keeps Build on the parameter view
                        // until both are set.
                        Name = rep_Base.PRM_COMPANY_NAME,
                        Description = "Company name",
                        ParseType = ReportParamParseType.String,
                        Value = ""
                    },
                    new ReportParam
                    {
                        Name = rep_Base.PRM_COMPANY_ADDRESS,
                        Description = "Company address",
                        ParseType = ReportParamParseType.String,
                        Value = ""
                    },
                    new ReportParam
                    {
                        Name = PRM_DRIVERS,
                        Description = "Drivers",
                        ParseType = ReportParamParseType.String,
                        Value = ""
                    },
                    new ReportParam
                    {
                        Name = PRM_UTC_TIME_BEGIN,
                        Description = "Interval begin (UTC)",
                        ParseType = ReportParamParseType.DateTime
                    },
                    new ReportParam
                    {
                        Name = PRM_UTC_TIME_END,
                        Description = "Interval end (UTC)",
                        ParseType = ReportParamParseType.DateTime
                    },
                    new ReportParam
                    {
                        Name = PRM_OVERLAPPING,
                        Description = "Include documents overlapping the interval",
                        ParseType = ReportParamParseType.Bool,
                        Value = "true"
                    },
                    new ReportParam
                    {
                        Name = PRM_SEPARATE,
                        Description = "Separate document for each driver",
                        ParseType = ReportParamParseType.Bool,
                        Value = "false"
                    },
                    new ReportParam
                    {
                        Name = PRM_SIGN_FILL,
                        Description = "Fill in place and date of signature",
                        ParseType = ReportParamParseType.Bool,
                        Value = "true"
                    },
                    new ReportParam
                    {
                        Name = PRM_SIGNER_NAME,
                        Description = "Signer name",
                        ParseType = ReportParamParseType.String,
                        Value = ""
                    },
                    new ReportParam
                    {
                        Name = PRM_SIGNER_POSITION,
                        Description = "Signer position",
                        ParseType = ReportParamParseType.String,
                        Value = ""
                    }
                }
            };

            GRP_PRACOVNI_DOBA(info, language);

            return info;
        }

        /// <summary>
        /// Handles clicks on active cells by comparing ctx.Name with the known keys. Each editor
        /// returns Rebuild after storing a new value and None when cancelled. Any other name goes
        /// to the base class. Without a UI nothing can be asked, so the click is ignored.
        /// </summary>
        public override async Task<repClickResult> OnItemClick(repClickContext ctx)
        {
            if (UI == null)
                return repClickResult.None;

            if (ctx.Name == signername)
            {
                // The stored name is offered as the starting text, or an empty string when it is
                // unset.
                string value = await UI.AskText(L(LOC_AskSignerName), P(PRM_SIGNER_NAME) ?? "");
                // A null answer means the dialog was cancelled. The parameter is kept and the
                // report is not rebuilt.
                if (value == null)
                    return repClickResult.None;
                SetParam(PRM_SIGNER_NAME, value);
                return repClickResult.Rebuild;
            }

            // Same flow as the signer name, but for the position parameter and its prompt.
            if (ctx.Name == signerposition)
            {
                string value = await UI.AskText(L(LOC_AskSignerPosition), P(PRM_SIGNER_POSITION) ?? "");
                if (value == null)
                    return repClickResult.None;
                SetParam(PRM_SIGNER_POSITION, value);
                return repClickResult.Rebuild;
            }

            if (ctx.Name == CLICK_DRIVERS)
            {
                // Driver identities are stored as one ';'-separated string, with empty entries
                // dropped.
                List<string> selected = (P(PRM_DRIVERS) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
                // The picker starts from the identities stored now. A null result means the pick
                // was cancelled, and the stored list stays as it is.
                List<Driver> drivers = await UI.PickDrivers(selected);
                if (drivers == null)
                    return repClickResult.None;
                // A null identity is stored as an empty string.
                SetParam(PRM_DRIVERS, drivers.Select(x => x.Identity ?? ""));
                return repClickResult.Rebuild;
            }

            // Each bool option passes its parameter name, the same default as GetReportInfo, the
            // title, and the texts for yes and no.
            if (ctx.Name == PRM_OVERLAPPING)
                return await PickBoolOption(PRM_OVERLAPPING, true, L(LOC_Overlapping),
                    (L(LOC_OverlappingYes), L(LOC_OverlappingYesDesc)), (L(LOC_OverlappingNo), L(LOC_OverlappingNoDesc)));

            if (ctx.Name == PRM_SEPARATE)
                return await PickBoolOption(PRM_SEPARATE, false, L(LOC_Separate),
                    (L(LOC_SeparateYes), L(LOC_SeparateYesDesc)), (L(LOC_SeparateNo), L(LOC_SeparateNoDesc)));

            if (ctx.Name == PRM_SIGN_FILL)
                return await PickBoolOption(PRM_SIGN_FILL, true, L(LOC_SignFill),
                    (L(LOC_SignFillYes), L(LOC_SignFillYesDesc)), (L(LOC_SignFillNo), L(LOC_SignFillNoDesc)));

            return await base.OnItemClick(ctx);
        }

        /// <summary>
        /// Shows a picker with a yes entry and a no entry, preselects the entry that matches the
        /// current value, and stores the choice as a bool parameter. The current value is read with
        /// defaultValue as the fallback, so defaultValue has to match the default used wherever the
        /// parameter is read.
        /// </summary>
        private async Task<repClickResult> PickBoolOption(string name, bool defaultValue, string title, (string, string) yes, (string, string) no)
        {
            string picked = await UI.PickOption(title, new List<ReportOption>
            {
                new ReportOption { Key = OPTION_YES, Text = yes.Item1, Description = yes.Item2 },
                new ReportOption { Key = OPTION_NO, Text = no.Item1, Description = no.Item2 }
            }, P_BOOL(name, defaultValue) ? OPTION_YES : OPTION_NO);

            // Cancelling the picker leaves the option unchanged.
            if (picked == null)
                return repClickResult.None;

            // Any key other than OPTION_YES stores false.
            SetParam(name, picked == OPTION_YES);
            return repClickResult.Rebuild;
        }

        /// <summary>
        /// Writes one row per section option, showing the yes or no text for the current value. The
        /// parameter name is the row's click key, which OnItemClick matches to open PickBoolOption.
        /// </summary>
        public override void WriteSectionParamRows(Cursor c, float indentPercent = 0)
        {
            WriteParamRow(c, L(LOC_Overlapping), P_BOOL(PRM_OVERLAPPING, true) ? L(LOC_OverlappingYes) : L(LOC_OverlappingNo), PRM_OVERLAPPING, indentPercent, false);
            WriteParamRow(c, L(LOC_Separate), P_BOOL(PRM_SEPARATE, false) ? L(LOC_SeparateYes) : L(LOC_SeparateNo), PRM_SEPARATE, indentPercent, false);
            WriteParamRow(c, L(LOC_SignFill), P_BOOL(PRM_SIGN_FILL, true) ? L(LOC_SignFillYes) : L(LOC_SignFillNo), PRM_SIGN_FILL, indentPercent, false);
        }

        /// <summary>
        /// Writes a label and a value on one line. The label uses the normal font over 55 of the
        /// 100 width, the value uses bold over the remaining 45, and the cursor then moves down
        /// half a millimetre.
        /// </summary>
        private void WriteValueRow(Cursor c, string label, string value)
        {
            c.Font = FontNormal; c.ForeColor = SKColors.Black;
            c.Write(label, width: 55);
            c.Font = FontBold;
            // An empty value prints a dotted line to be filled in by hand.
            c.Write(string.IsNullOrEmpty(value) ? LB_OFF : value, width: 45);
            c.NewLine(spaceMM: 0.5f);
        }

        /// <summary>
        /// Same layout as the plain overload, with the value cell made clickable. Both overloads
        /// must keep the same widths so that all rows line up.
        /// </summary>
        private void WriteValueRow(Cursor c, string label, string value, string activeKey)
        {
            c.Font = FontNormal; c.ForeColor = SKColors.Black;
            c.Write(label, width: 55);
            c.Font = FontBold;
            // The value cell is clickable under activeKey, which OnItemClick matches to open an
            // editor.
            c.Write(string.IsNullOrEmpty(value) ? LB_OFF : value, width: 45).WithActive(activeKey);
            c.NewLine(spaceMM: 0.5f);
        }

        /// <summary>
        /// Writes a checkbox row: a bold "[X]" or an empty box in 8 of the width, and the label in
        /// the normal font over the remaining 92.
        /// </summary>
        private void WriteCheckRow(Cursor c, string label, bool isChecked)
        {
            c.Font = FontBold; c.ForeColor = SKColors.Black;
            c.Write(isChecked ? "[X]" : "[  ]", width: 8);
            c.Font = FontNormal;
            c.Write(label, width: 92);
            c.NewLine(spaceMM: 0.5f);
        }

        /// <summary>
        /// Writes three cells that add up to the full width: place (33), date (33), and the
        /// signature label with a colon (34). The space after the label is left for a handwritten
        /// signature.
        /// </summary>
        private void WriteSignatureRow(Cursor c, string label, string place, string date)
        {
            c.Font = FontNormal;
            c.ForeColor = SKColors.Black;
            c.Write(L(LOC_Place) + ": " + (string.IsNullOrEmpty(place) ? LB_OFF : place), width: 33);
            c.Write(L(LOC_Date) + ": " + (string.IsNullOrEmpty(date) ? LB_OFF : date), width: 33);
            c.Write(label + ": ", width: 34);
            c.NewLine(spaceMM: 1);
        }

        public override async Task Build(Reporter reporter)
        {
            // When a single driver and document are set directly, the interval parameters are
            // bypassed. The warnings are reloaded from the full driver record.
            if (Driver != null && Document != null)
            {
                // Loading the company first also fills empty signer parameters, so they are set
                // before StampDocument reads them.
                CompanyDetails comp = await LoadCompanyAsync();

                Document doc = reporter.AddDocumentA4("DocumentPrint", 10);
                doc.Folder = "DocumentPrint";
                doc.Name = L(LOC_Name);
                WriteFooter(doc, "DocumentPrint");

                // An evaluation document produces only a note instead of a form.
                if (!IsPrintable(Document))
                {
                    // The note is written in gray below the header, and the method returns without
                    // a form or warnings.
                    Cursor c = WriteHeader(doc, CompanyName, L(LOC_Name)).Cursor;
                    c.Move(0, 4);
                    c.Font = FontNormal;
                    c.ForeColor = SKColors.Gray;
                    c.Write(L(LOC_NotPrintable), width: 100);
                    c.NewLine();
                    return;
                }

                // The preset form is stamped with the language strip on, like the interval path.
                // It receives the warnings as they came back, which is an empty list when loading
                // failed.
                List<(string, string)> warnings = await LoadWarningsAsync(Driver, Document);
                StampDocument(doc, comp, Driver, Document, true, warnings);
                WriteNoRecords(doc);
                return;
            }

            // Only prepare params, if required ones are set, otherwise present them
            bool isParamsPrepared = P_FILLED(PRM_UTC_TIME_BEGIN) && P_FILLED(PRM_UTC_TIME_END);
            // The parameter view is shown until both interval ends are filled and the base class
            // reports the parameters as prepared. The update button appears only once the interval
            // exists.
            if (!isParamsPrepared || !IsParamsPrepared)
            {
                // Marks the output as the parameter view before the parameter rows are written.
                IsParamsView = true;
                Document doc = reporter.AddDocumentA4("DocumentPrint", 10);
                doc.Name = L(LOC_Name);
                Cursor c = WriteHeader(doc, CompanyName, L(LOC_Name)).Cursor;
                c.Move(0, 4);
                WriteTimeZoneParamRow(c);
                // The interval row is blank until both ends are set. After that it shows the
                // formatted begin and end.
                WriteParamRow(c, L(rep_Base.LOC_ParamInterval), isParamsPrepared ? FMT_INTERVAL(P_UTC_TIME_BEGIN(), P_UTC_TIME_END()) : null, PRM_INTERVAL, 0, true);
                // Clicking the drivers row reaches the CLICK_DRIVERS branch of OnItemClick.
                WriteParamRow(c, L(LOC_ParamDrivers), DriversRowText(), CLICK_DRIVERS, 0, false);
                c.Move(0, 1);
                // The three section options follow after a small vertical gap.
                WriteSectionParamRows(c);
                if (isParamsPrepared)
                    WriteUpdateButton(c);
                WriteFooter(doc, "DocumentPrint");

                SetReportCaption(L(LOC_Name), "DocumentPrint");
                return;
            }

            // Both interval ends are set at this point, so the forms are built with the language
            // strip on.
            await BuildDocuments(reporter, P_UTC_TIME_BEGIN(), P_UTC_TIME_END(), await P_DRIVERS(), true);
        }

        /// <summary>
        /// Returns the company details, or null when loading fails. As a side effect it may store
        /// the current user's name and position as signer parameters. Both callers run it before
        /// any form is stamped, so the signer rows can show these values.
        /// </summary>
        private async Task<CompanyDetails> LoadCompanyAsync()
        {
            CompanyDetails company = null;

            // Failing to load the company is ignored; the form then prints blank company fields.
            try
            {
                var response = await API.CompanyLoad(new API_CompanyLoad_Request { Token = Token });
                company = response.Company;
            }
            catch { }

            // Signer details are taken from the current user only when both signer parameters are
            // empty. If either one was entered by hand, both are left as they are.
            if (string.IsNullOrEmpty(P(PRM_SIGNER_NAME)) && string.IsNullOrEmpty(P(PRM_SIGNER_POSITION)))
            {
                try
                {
                    var response = await API.UserLoad(new API_UserLoad_Request { Token = Token });
                    CompanyUser user = response.User;

                    // Each value is stored only when it is non-empty. Example: a user with a full
                    // name but no position sets only the name. On the next build the name is no
                    // longer empty, so the user is not loaded again, and the position stays blank
                    // until someone enters it.
                    if (!string.IsNullOrEmpty(user?.FullName))
                        SetParam(PRM_SIGNER_NAME, user.FullName);

                    if (!string.IsNullOrEmpty(user?.Position))
                        SetParam(PRM_SIGNER_POSITION, user.Position);
                }
                catch { }
            }

            return company;
        }

        /// <summary>
        /// Loads each listed driver, keeps the printable documents that match the interval, and
        /// writes forms. It writes one combined output document, or one per driver when the
        /// separate option is on. If no driver has a printable document, a single note page is
        /// written instead. Forms follow the order of driverIdentities, and within each driver the
        /// order of start times.
        /// </summary>
        public async Task BuildDocuments(Reporter reporter, DateTime utcBegin, DateTime utcEnd, List<string> driverIdentities, bool languageStrip = false)
        {
            CompanyDetails comp = await LoadCompanyAsync();
            // Both options are read once, before the loop, and apply to every driver.
            bool overlapping = P_BOOL(PRM_OVERLAPPING, true);
            bool separate = P_BOOL(PRM_SEPARATE, false);

            var drivers = new List<(Driver, List<DriverDocument>)>();
            // Counts the non-printable documents over all drivers, for the note about documents
            // left out.
            int skipped = 0;
            int index = 0;

            foreach (string identity in driverIdentities)
            {
                index++;
                // The progress value is zero-based (index - 1) while the text is one-based. For
                // three drivers, the first call shows "1 / 3" with a completed value of 0.
                ReportProgress($"{index} / {driverIdentities.Count}", index - 1, driverIdentities.Count);

                Driver driver;
                try
                {
                    // Documents and Data are requested because the filter below uses
                    // driver.Documents and BuildWarnings needs the driver data for the activity
                    // check.
                    var response = await API.DriverLoad(new API_DriverLoad_Request
                    {
                        Token = Token,
                        DriverIdentity = identity,
                        Documents = true,
                        Data = true,
                        Evaluation = false
                    });
                    driver = response.Driver;
                }
                catch
                {
                    // A driver that fails to load is skipped silently and is not added to the
                    // skipped count. That count only covers documents that loaded but are not
                    // printable.
                    continue;
                }

                // A load that succeeds but returns no driver is skipped the same way as a failed
                // load.
                if (driver == null)
                    continue;

                // Overlap mode keeps any document that intersects the half-open interval
                // [utcBegin, utcEnd); otherwise only documents that start inside it are kept.
                // Example: with an interval of 1 to 8 March, a document from 28 February to 2
                // March is kept only when overlap is on.
                List<DriverDocument> inInterval = driver.Documents
                    .Where(x => overlapping
                        ? x.TimeBegin < utcEnd && x.TimeEnd > utcBegin
                        : x.TimeBegin >= utcBegin && x.TimeBegin < utcEnd)
                    .ToList();

                // Skipped documents are counted across all drivers before filtering. The total is
                // shown once, on the first printed page or on the empty page, and never per
                // driver.
                skipped += inInterval.Count(x => !IsPrintable(x));

                // Sorting by start time puts each driver's forms in order, earliest first.
                List<DriverDocument> printable = inInterval
                    .Where(IsPrintable)
                    .OrderBy(x => x.TimeBegin)
                    .ToList();

                // Drivers left with no printable documents are dropped here. An empty selection,
                // or drivers that fail to load, therefore ends on the no-documents page rather
                // than producing empty forms.
                if (printable.Count > 0)
                    drivers.Add((driver, printable));
            }

            if (drivers.Count == 0)
            {
                // The note page has a header and the no-documents text. If any documents were left
                // out, their count is written below.
                Document empty = reporter.AddDocumentA4("DocumentPrint", 10);
                empty.Folder = "DocumentPrint";
                empty.Name = L(LOC_Name);
                Cursor c = WriteHeader(empty, CompanyName, L(LOC_Name)).Cursor;
                c.Move(0, 4);
                c.Font = FontNormal;
                c.ForeColor = SKColors.Gray;
                c.Write(L(LOC_NoDocuments), width: 100);
                c.NewLine();
                if (skipped > 0)
                {
                    c.Write(SkippedDocumentsText(skipped), width: 100);
                    c.NewLine();
                }
                return;
            }

            // Separate mode writes one output document per driver, named after the driver, with
            // each form on its own page.
            if (separate)
            {
                foreach ((Driver driver, List<DriverDocument> documents) in drivers)
                {
                    // The driver's full name is used when present. When the personal information
                    // or the name is missing, the identity is used instead.
                    string driverName = driver.PersonalInformation?.FullName?.ToString() ?? driver.Identity;
                    Document doc = reporter.AddDocumentA4("DocumentPrint", 10);
                    doc.Folder = "DocumentPrint";
                    doc.Name = LOC_DriverDocumentName.GetText(Language, new List<bbLocParam> { bbLocParam.Text(driverName) });
                    WriteFooter(doc, "DocumentPrint");

                    bool first = true;
                    foreach (DriverDocument document in documents)
                    {
                        // Every document after the first ends the current item and starts a new
                        // page, so each form begins on its own page.
                        if (!first)
                        {
                            doc.EndItem();
                            doc.NewPage();
                        }
                        // The warnings use the driver already loaded in this pass, so no second
                        // load happens here.
                        List<(string, string)> warnings = BuildWarnings(driver, document);
                        // In separate mode the flag 'first' is reset for each driver, so the
                        // skipped-documents note is repeated at the top of every driver's file.
                        if (first && skipped > 0)
                            warnings.Insert(0, (SkippedDocumentsText(skipped), null));
                        first = false;
                        StampDocument(doc, comp, driver, document, languageStrip, warnings);
                    }
                }
                return;
            }

            // Combined mode puts every form of every driver into one output document, with drivers
            // in the order they were listed.
            Document all = reporter.AddDocumentA4("DocumentPrint", 10);
            all.Folder = "DocumentPrint";
            all.Name = L(LOC_Name);
            WriteFooter(all, "DocumentPrint");

            // This flag is set only once for the whole output, so the skipped note is added to the
            // very first form only. Every later form starts with EndItem and a new page.
            bool firstPage = true;
            foreach ((Driver driver, List<DriverDocument> documents) in drivers)
            {
                foreach (DriverDocument document in documents)
                {
                    if (!firstPage)
                    {
                        all.EndItem();
                        all.NewPage();
                    }
                    List<(string, string)> warnings = BuildWarnings(driver, document);
                    if (firstPage && skipped > 0)
                        warnings.Insert(0, (SkippedDocumentsText(skipped), null));
                    firstPage = false;
                    StampDocument(all, comp, driver, document, languageStrip, warnings);
                }
            }
        }

        /// <summary>
        /// Every document type except Evaluation is printable.
        /// </summary>
        private static bool IsPrintable(DriverDocument document)
        {
            return document.Type != DriverDocumentType.Evaluation;
        }

        private static string GetDriverIdNumber(Driver driver)
        {
            // The first non-blank value wins, in this order: driving licence, ID card, passport.
            // Null is returned when all are blank, and the row then prints the blank line.
            foreach (string value in new[] {
                driver.DrivingLicenseInfo?.DrivingLicenseNumber,
                driver.PersonalDocuments?.IdCardNumber,
                driver.PersonalDocuments?.PassportNumber })
            {
                // Whitespace counts as blank. A licence number made only of spaces falls through
                // to the ID card number.
                if (!string.IsNullOrWhiteSpace(value)) return value;
            }
            return null;
        }

        /// <summary>
        /// Fills the skipped-documents text with the count as its single parameter, formatted by
        /// int.ToString.
        /// </summary>
        private string SkippedDocumentsText(int count) => LOC_SkippedDocuments.GetText(Language, new List<bbLocParam> {
            bbLocParam.Text(count.ToString()) });

        /// <summary>
        /// Any load failure or a missing driver yields no warnings rather than an error, so the
        /// form still prints.
        /// </summary>
        private async Task<List<(string, string)>> LoadWarningsAsync(Driver driver, DriverDocument document)
        {
            try
            {
                // The driver is loaded with documents and data, so the overlap check sees all of
                // the driver's documents and the activity check has recorded data. A null identity
                // is sent as an empty string.
                var response = await API.DriverLoad(new API_DriverLoad_Request
                {
                    Token = Token,
                    DriverIdentity = driver.Identity ?? "",
                    Documents = true,
                    Data = true,
                    Evaluation = false
                });
                Driver full = response.Driver;
                return full != null ? BuildWarnings(full, document) : new List<(string, string)>();
            }
            catch
            {
                return new List<(string, string)>();
            }
        }

        /// <summary>
        /// Returns warning pairs of message and tooltip for one document. There is at most one
        /// activity warning, which lists per-type totals and has an interval list as its tooltip.
        /// It is followed by one warning, with no tooltip, for each other document of the driver
        /// that intersects this one, in the order of driver.Documents.
        /// </summary>
        private List<(string, string)> BuildWarnings(Driver driver, DriverDocument document)
        {
            List<(string, string)> warnings = new List<(string, string)>();

            DateTime from = document.TimeBegin, to = document.TimeEnd;
            // A document with zero or negative length gets no warnings at all. This includes the
            // overlap check, because the return comes before it.
            if(to <= from)
                return warnings;

            var types = WorkActivitiesForDocument(document.Type);
            // An empty activity list means the document type is not checked against recorded
            // activities. The overlap check below still runs.
            if (types.Length != 0 && driver.DriverData != null)
            {
                // The timeline is built from the raw activity source. Only the part between the
                // document's begin and end is then requested.
                DriverTimeline timeline = DriverTimeline.Create(driver, new DriverTimelineOptions
                {
                    ActivitySource = ActivitySource.Raw
                });

                // Only activities of the types checked for this document type are counted.
                List<ActivityInterval> intervals = timeline.Activities(from, to)
                    .Where(a => types.Contains(a.Type))
                    .ToList();

                if (intervals.Count > 0)
                {
                    // Sums the duration of each checked activity type and formats it as
                    // hours:minutes. Hours can exceed 24: 26 h 5 min gives "26:05". Types with
                    // zero total are left out.
                    var typeTotals = types
                        .Select(t => (t, new TimeSpan(intervals.Where(a => a.Type == t).Sum(a => (a.To - a.From).Ticks))))
                        .Where(x => x.Item2 > TimeSpan.Zero)
                        .Select(x => $"{ActivityTitle(x.t)} {(int)x.Item2.TotalHours}:{x.Item2.Minutes:00}");

                    // The tooltip lists at most 12 intervals, followed by "..." when there are
                    // more. This keeps the tooltip short.
                    string dump = string.Join("\n", intervals
                        .Take(12)
                        .Select(a => $"{ActivityTitle(a.Type)}: {FMT(a.From, DateTimeFmt.YMDHM)} - {FMT(a.To, DateTimeFmt.YMDHM)}"));
                    if (intervals.Count > 12)
                        dump += "\n...";

                    // Example: a daily work report with driving intervals of 2 h and 1 h 30 min,
                    // and no other checked activity, gives the single total "<driving title> 3:30"
                    // as the parameter. Both intervals are listed in the tooltip.
                    warnings.Add((LOC_WarnActivities.GetText(Language, new List<bbLocParam> { bbLocParam.Text(
                        string.Join(", ", typeTotals)
                        ) }), dump));
                }
            }

            // Any other document of the same driver that intersects this one is reported, whether
            // or not it falls in the selected interval or is printable. Identity is the only thing
            // that excludes the document itself.
            List<DriverDocument> overlapping = driver.Documents
                .Where(x => x.Identity != document.Identity && x.TimeBegin < to && x.TimeEnd > from)
                .ToList();

            // Each intersecting document adds its own warning, which names its type and its begin
            // and end times, with a null tooltip.
            foreach (DriverDocument other in overlapping)
                warnings.Add((LOC_WarnOverlap.GetText(Language, new List<bbLocParam> { bbLocParam.Text(
                    $"{locDocuments.GetText(other.Type, Language)} {FMT(other.TimeBegin, DateTimeFmt.YMDHM)} - {FMT(other.TimeEnd, DateTimeFmt.YMDHM)}"
                    ) }), null));

            return warnings;
        }

        /// <summary>
        /// Maps a document type to the activity types it is checked against. Daily work reports,
        /// check-ins and check-outs check driving, other work and availability. Absence periods
        /// check driving and other work. Every type not listed, such as the weekly rest period,
        /// gets an empty array and skips the activity check.
        /// </summary>
        private static WorkActivity[] WorkActivitiesForDocument(DriverDocumentType type)
        {
            switch (type)
            {
                case DriverDocumentType.DailyWorkReport:
                case DriverDocumentType.CheckIn:
                case DriverDocumentType.CheckOut:
                    return new[] { WorkActivity.Driving, WorkActivity.OtherWork, WorkActivity.Availability };
                case DriverDocumentType.DriverCertificate:
                    // Only the default enum value is checked for this document type.
                    return new[] { default(WorkActivity) };
                case DriverDocumentType.AbsencePeriod:
                    return new[] { WorkActivity.Driving, WorkActivity.OtherWork };
            }
            return Array.Empty<WorkActivity>();
        }

        /// <summary>
        /// Returns the localized title for driving, other work and availability. Any other value is
        /// written by its enum name.
        /// </summary>
        private string ActivityTitle(WorkActivity type)
        {
            switch (type)
            {
                case WorkActivity.Driving: return L(LOC_Driving);
                case WorkActivity.OtherWork: return L(LOC_OtherWork);
                case WorkActivity.Availability: return L(LOC_Availability);
                default: return type.ToString();
            }
        }

        /// <summary>
        /// Writes the warnings as an item of their own: small red text on a light red background,
        /// one line per message with its tooltip, and then a final check line.
        /// </summary>
        private void WriteWarnings(Document doc, List<(string, string)> warnings)
        {
            // The warning block is shown in preview only, so it never appears in the printed form.
            var cursor = doc.BeginItem(true, true).WithPreviewOnly(true).WithBackColor(new SKColor(253, 236, 234)).Cursor;
            cursor.Font = FontSmall;
            cursor.ForeColor = new SKColor(198, 40, 40);
            // The tooltip of each line is the second element of the pair. Overlap warnings pass
            // null there.
            foreach (var (msg, dump) in warnings)
                cursor.WriteLine(msg, width: 100).WithToolTip(dump);
            // The check line is written after the messages. StampDocument calls this method only
            // with a non-empty list.
            cursor.WriteLine(L(LOC_WarnCheck), width: 100);
            cursor.ForeColor = SKColors.Black;
        }

        /// <summary>
        /// Writes one complete form for one document as a series of items, in this order: optional
        /// warning block, title, company block, signer and driver details with the period,
        /// document-type checkboxes, and the declarations with signature rows. Each part starts
        /// with its own BeginItem call.
        /// </summary>
        private void StampDocument(Document doc, CompanyDetails comp, Driver driver, DriverDocument doc_info, bool languageStrip = false, List<(string, string)> warnings = null)
        {
            // A null or empty list writes no warning block.
            if (warnings != null && warnings.Count > 0)
                WriteWarnings(doc, warnings);

            string drv_loc = null, drv_date = null;
            // When signature filling is off, place and date stay null and are printed as the
            // dotted blank line.
            if (P_BOOL(PRM_SIGN_FILL, true))
            {
                // The place is the company's city. It stays null, and prints blank, when the
                // company failed to load or has no address.
                drv_loc = comp?.Address?.City;
                // The signature date is the later of the document end and the current UTC time.
                // Example: a document ending in the future is dated at its end; one that has
                // already ended is dated today.
                DateTime locDate = doc_info.TimeEnd > DateTime.UtcNow ? doc_info.TimeEnd : DateTime.UtcNow;
                // The date is formatted without a time, and both signature rows use it.
                drv_date = FMT(locDate, DateTimeFmt.YMD);
            }

            var cursor = doc.BeginItem(true, true).Cursor;
            // The language strip is drawn first and the cursor is then reset to the top-left, so
            // the title is written over the same area.
            if (languageStrip) { WriteLanguageStrip(cursor); cursor.MoveTo(0, 0); }
            cursor.Font = FontCaption;
            cursor.ForeColor = SKColors.Black;
            cursor.NewLine(spaceMM: 0.5f);
            cursor.Write(L(LOC_FormTitle), width: 100, align: Align.Center);
            cursor.NewLine();
            cursor.Font = FontBold;
            cursor.Write(L(LOC_FormSubtitle), width: 100, align: Align.Center);
            cursor.NewLine(spaceMM: 1);
            cursor.Font = FontSmall;
            cursor.Write(L(LOC_FormNote), width: 100);
            cursor.NewLine(spaceMM: 0.5f);
            cursor.Font = FontBold;
            cursor.Write(L(LOC_FormInstruction), width: 100, align: Align.Center);
            cursor.NewLine(spaceMM: 1);

            // Company block. Missing company details print as blank lines, because WriteValueRow
            // replaces null or empty values with the dotted line.
            var cursorY = doc.BeginItem(true, true).Cursor;
            cursorY.Font = FontBold;
            cursorY.ForeColor = SKColors.Black;
            cursorY.Write(L(LOC_CompanySection), width: 100);
            cursorY.NewLine(spaceMM: 0.5f);
            // The address is printed only when it exists and is not empty. Otherwise the row is
            // blank.
            string address = comp?.Address != null && !comp.Address.IsEmpty ? comp.Address.ToString() : null;
            string companyName = comp?.Name;
            // A company name of "-" is treated as missing and printed as the blank line.
            if (companyName == "-")
                companyName = null;
            WriteValueRow(cursorY, L(LOC_CompanyName), companyName);
            WriteValueRow(cursorY, L(LOC_CompanyAddress), address);
            WriteValueRow(cursorY, L(LOC_Phone), comp?.Phone);
            WriteValueRow(cursorY, L(LOC_Fax), null);
            WriteValueRow(cursorY, L(LOC_Email), comp?.Email);

            // Signer and driver block. Birth date and employment start fall back to
            // DateTime.MinValue when unknown, and the checks below turn that value into blank
            // rows.
            var cursorX = doc.BeginItem(true, true).Cursor;
            cursorX.Font = FontNormal;
            cursorX.ForeColor = SKColors.Black;
            cursorX.Move(0, 1);
            cursorX.Write(L(LOC_Undersigned), width: 100);
            cursorX.NewLine(spaceMM: 0.5f);
            // Clicking the signer name or position opens an edit dialog via OnItemClick.
            WriteValueRow(cursorX, L(LOC_SignerName), P(PRM_SIGNER_NAME), signername);
            WriteValueRow(cursorX, L(LOC_SignerPosition), P(PRM_SIGNER_POSITION), signerposition);
            cursorX.Font = FontNormal;
            cursorX.Write(L(LOC_DeclareDriver), width: 100);
            cursorX.NewLine(spaceMM: 0.5f);
            PersonalInformation personalInfo = driver.PersonalInformation;
            DateTime birth = personalInfo?.DateOfBirth ?? DateTime.MinValue;
            DateTime empStart = driver.CompanyInformation?.EmploymentStartDate ?? DateTime.MinValue;
            WriteValueRow(cursorX, L(LOC_DriverName), personalInfo?.FullName?.ToString());
            // A birth date on or before 1 January 1900, including the DateTime.MinValue used when
            // none is set, is printed as blank.
            WriteValueRow(cursorX, L(LOC_DateOfBirth), birth > new DateTime(1900, 1, 1) ? birth.ToString("d", Culture) : null);
            WriteValueRow(cursorX, L(LOC_LicenseNumber), GetDriverIdNumber(driver));
            // MinValue here marks a missing employment start and is printed as the blank line.
            WriteValueRow(cursorX, L(LOC_EmploymentStart), empStart != DateTime.MinValue ? FMT(empStart, DateTimeFmt.YMD) : null);
            cursorX.Font = FontBold;
            cursorX.Write(L(LOC_Period), width: 100);
            cursorX.NewLine(spaceMM: 0.5f);
            // The period rows show the document's own begin and end with minutes, not the selected
            // report interval.
            WriteValueRow(cursorX, L(LOC_From), FMT(doc_info.TimeBegin, DateTimeFmt.YMDHM));
            WriteValueRow(cursorX, L(LOC_To), FMT(doc_info.TimeEnd, DateTimeFmt.YMDHM));

            // Checkbox block. Exactly one of the six rows is ticked when the document type is one
            // of them. Any other type leaves every box empty.
            var cursorT = doc.BeginItem(true, true).Cursor;
            cursorT.Move(0, 1);
            DriverDocumentType doctype = doc_info.Type;
            WriteCheckRow(cursorT, L(LOC_DailyWorkReport), doctype == DriverDocumentType.DailyWorkReport);
            WriteCheckRow(cursorT, L(LOC_CheckIn), doctype == DriverDocumentType.CheckIn);
            WriteCheckRow(cursorT, L(LOC_CheckOut), doctype == DriverDocumentType.CheckOut);
            WriteCheckRow(cursorT, L(LOC_WeeklyRestPeriod), doctype == DriverDocumentType.WeeklyRestPeriod);
            WriteCheckRow(cursorT, L(LOC_DriverCertificate), doctype == DriverDocumentType.DriverCertificate);
            WriteCheckRow(cursorT, L(LOC_AbsencePeriod), doctype == DriverDocumentType.AbsencePeriod);

            // Declarations block, opened after a gap, a WriteLineItem call and a second gap.
            var cursorR = doc.BeginItem(true, true).Cursor;
            cursorR.Move(0, 1);
            cursorR.WriteLineItem();
            cursorR.Move(0, 1);
            cursorR.Font = FontNormal;
            cursorR.ForeColor = SKColors.Black;
            cursorR.Write(L(LOC_EmployerDeclaration), width: 100);
            cursorR.NewLine(spaceMM: 0.5f);
            // The employer and driver signature rows share the place and date computed at the
            // start, so with signature filling off both print dotted lines.
            WriteSignatureRow(cursorR, L(LOC_EmployerSignature), drv_loc, drv_date);

            cursorR.Font = FontNormal;
            cursorR.Write(L(LOC_DriverDeclaration), width: 100);
            cursorR.NewLine(spaceMM: 1);

            cursorR.Write(L(LOC_DriverConfirmation), width: 100);
            cursorR.NewLine(spaceMM: 0.5f);
            WriteSignatureRow(cursorR, L(LOC_DriverSignature), drv_loc, drv_date);

            // The form ends with the small gray footer text below the driver signature row.
            cursorR.Font = FontSmall;
            cursorR.ForeColor = SKColors.Gray;
            cursorR.Write(L(LOC_FormFooter), width: 100);
            cursorR.NewLine();
        }
    }
}
