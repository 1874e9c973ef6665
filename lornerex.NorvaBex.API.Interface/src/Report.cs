/*
 * Describes the reports on offer with their parameters, and the outcome of a report request,
 * including its file, state and error text.
 */
namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;

public class ReportParam
{
    public string Name { get; set; } = "";
    public string Description { get; set; } = "";
    public string Value { get; set; } = "";
    public ReportParamParseType ParseType { get; set; } = ReportParamParseType.Text;
}

public class ReportInfo
{
    public string ID { get; set; } = "";
    public string Name { get; set; } = "";
    public string Description { get; set; } = "";
    public string GroupName { get; set; } = "";
    public List<ReportParam> Parameters { get; set; } = [];
    public bool Internal { get; set; }
    public int SortOrder { get; set; }
    public int GroupSortOrder { get; set; }
    public byte[] Image { get; set; }

    /// <summary>
    /// Tolerates null fields: a null Image shows "None" and a null Parameters counts as 0.
    /// Descriptions over 50 characters are cut to their first 50 plus "...", so an 80-character
    /// description shows 50 characters and the ellipsis.
    /// </summary>
    public override string ToString()
    {
        string imageInfo = Image != null ? $"{Image.Length} bytes" : "None";
        int parameterCount = Parameters?.Count ?? 0;

        return $"ReportInfo [ID: {ID ?? "N/A"}, Name: '{Name ?? "N/A"}', Group: '{GroupName ?? "N/A"}', " +
               $"Description: '{(string.IsNullOrEmpty(Description) ? "N/A" : (Description.Length > 50 ? Description.Substring(0, 50) + "..." : Description))}', " +
               $"Image: {imageInfo}, Parameters: {parameterCount}]";
    }
}

public class ReportResult
{
    public string RequestID { get; set; } = ""; // reference for the requestor/viewer to localize a message or error message
    public DateTime Time { get; set; }
    public ReportResultState State { get; set; }
    public string ErrorMessage { get; set; } = "OK"; // on error, reference for the requestor/viewer to localize a message or error message

    public string Caption { get; set; } = ""; // succesfull file caption
    public string FullFileName { get; set; } = ""; // succesfull file
    public ReportFileType FileType { get; set; } = ReportFileType.PDF; // content type / entension
    public string DownloadLink { get; set; } = "";
    public ReportInfo ReportInfo { get; set; } = new(); // if succesfull
}
