using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using lornerex.App.ReporterEngine;
using SkiaSharp;
using Xunit;

namespace lornerex.App.Tests;

public class ReportPdfTests
{
    /// <summary>Page sizes (points) of a PDF, read from its page objects in document order.</summary>
    private static List<(float w, float h)> ReadPages(byte[] pdf)
    {
        string text = Encoding.Latin1.GetString(pdf);
        Assert.StartsWith("%PDF-", text);
        Assert.Contains("%%EOF", text);
        var pages = new List<(float, float)>();
        // Each indirect object that is a page (not the page tree) carries its MediaBox.
        foreach (Match obj in Regex.Matches(text, @"\d+\s+\d+\s+obj(.*?)endobj", RegexOptions.Singleline))
        {
            string body = obj.Groups[1].Value;
            if (!Regex.IsMatch(body, @"/Type\s*/Page(?![s\w])")) continue;
            Match box = Regex.Match(body, @"/MediaBox\s*\[\s*[\d.]+\s+[\d.]+\s+([\d.]+)\s+([\d.]+)\s*\]");
            Assert.True(box.Success);
            pages.Add((float.Parse(box.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(box.Groups[2].Value, CultureInfo.InvariantCulture)));
        }
        return pages;
    }

    [Fact]
    public void ReportWithTwoDocumentsIsWrittenAsPdfWithPageBreakAndEvenStartPadding()
    {
        using var reporter = new Reporter();

        // A portrait document whose text does not fit one page: the engine breaks to a second one.
        var letter = reporter.AddDocumentA4("letter");
        letter.BeginItem().Cursor.Font = reporter.Fonts.GetFont("DejaVu Sans", 12);
        for (int i = 0; i < 120; i++)
        {
            letter.BeginItem();
            letter.Cursor.WriteLine($"Line {i} of the report body");
        }
        letter.EndItem();
        int letterPages = letter.Pages.Count;
        Assert.True(letterPages >= 2);

        // A landscape document of one page.
        var table = reporter.AddDocumentA4Landscape("table");
        table.BeginItem().Cursor.Font = reporter.Fonts.GetFont("DejaVu Sans", 10);
        table.Cursor.WriteLine("Summary", alignment: Align.Center);
        table.EndItem();

        using var pdf = new MemoryStream();
        reporter.PrintToPdf(pdf, evenStart: true);

        var pages = ReadPages(pdf.ToArray());
        float a4w = 210f / 25.4f * 72f, a4h = 297f / 25.4f * 72f;
        // The letter's pages, a blank page when they are odd (the table starts on a new sheet), the
        // landscape page.
        int portrait = letterPages + letterPages % 2;
        Assert.Equal(portrait + 1, pages.Count);
        for (int i = 0; i < portrait; i++)
        {
            Assert.Equal(a4w, pages[i].w, 0.5f);
            Assert.Equal(a4h, pages[i].h, 0.5f);
        }
        Assert.Equal(a4h, pages[portrait].w, 0.5f);
        Assert.Equal(a4w, pages[portrait].h, 0.5f);
    }

    [Fact]
    public void EmptyDocumentStillPrintsOnePage()
    {
        using var reporter = new Reporter();
        var doc = reporter.AddDocumentA4("empty");
        using var pdf = new MemoryStream();
        doc.Print(pdf);
        Assert.Single(ReadPages(pdf.ToArray()));
    }
}
