/*
 * Formats driver documents for reports as a time range or a single time, followed by the localized
 * document type.
 */
using lornerex.NorvaBex.API.Extensions;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using System;
using System.Runtime.CompilerServices;

namespace lornerex.NorvaBex.App.GUI2
{
    static class Localization_Reports
    {

        public static string DocumentToReportString(this DriverDocument d)
        {
            // When the end is not after the begin, only the begin is printed. Times use default
            // DateTime formatting with no zone conversion.
            if (d.TimeBegin < d.TimeEnd) return $"{d.TimeBegin} - {d.TimeEnd} : {d.Type.DocTypeToReportString()}";
            else return $"{d.TimeBegin} : {d.Type.DocTypeToReportString()}";
        }

        public static string DocTypeToReportString(this DriverDocumentType type) => locDocuments.GetText(type);
    }
}
