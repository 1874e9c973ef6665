/*
 * Holds the shared fonts and an ordered list of documents and renders them. PrintToPdf writes all
 * documents into one PDF stream in list order. PrintToZip writes each document as its own PDF
 * entry in a zip archive. The A4 helpers create a document with the given dimensions and margin
 * and append it to the list. After Dispose, which disposes the fonts and clears the list, both
 * print methods throw ObjectDisposedException.
 */
using SkiaSharp;
using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;

namespace lornerex.App.ReporterEngine {
    public class Reporter : IDisposable {
        private bool disposed; // for dispose pattern

        public Fonts Fonts { get; } = new Fonts();
        public List<Document> Documents { get; } = new List<Document>();

        public Document AddDocumentA4(string name, float margin = 10f) {
            // Width 210 and height 297 are passed straight to the Document constructor; the
            // landscape helper swaps them.
            Document doc = new Document(this, name, 210, 297, margin);
            Documents.Add(doc);
            return doc;
        }

        public Document AddDocumentA4Landscape(string name, float margin = 10f) {
            Document doc = new Document(this, name, 297, 210, margin);
            Documents.Add(doc);
            return doc;
        }

        /// <summary>
        /// Print all documents to a Pdf file
        /// </summary>
        /// <param name="stream">Target stream</param>
        /// <param name="evenStart">If true, each document starts on an even page (adds an extra blank page if needed).</param>
        public void PrintToPdf(Stream stream, bool evenStart = false) {
            ThrowIfDisposed();
            using (SKDocument pdfDoc = SKDocument.CreatePdf(stream)) {
                for (int i = 0; i < Documents.Count; i++) {
                    Document doc = Documents[i];
                    int pagesCount = doc.PrintPages(pdfDoc);
                    // A blank page is added only between documents, never after the last one, and
                    // only when the document printed an odd number of pages; 3 pages become 4,
                    // using the last page's size.
                    if (evenStart && i < Documents.Count - 1 && (pagesCount % 2) == 1) {
                        var size = doc.LastPageSize;
                        pdfDoc.BeginPage(size.Item1, size.Item2);
                        pdfDoc.EndPage();
                    }
                }
                // Close finalises the PDF output before the using block disposes the document.
                pdfDoc.Close();
            }
        }

        /// <param name="stream">Target stream</param>
        public void PrintToZip(Stream stream) {
            ThrowIfDisposed();
            // With no documents nothing is written and the stream is left open; otherwise
            // leaveOpen false means the caller's stream is closed with the archive.
            if (Documents.Count == 0) return;
            using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, leaveOpen: false)) {
                foreach (var doc in Documents) {
                    // Each name is made safe for the file system and given a .pdf extension before
                    // the optional folder is prepended.
                    string fileName = GetSafeFileName(doc.Name) + ".pdf";
                    if (!string.IsNullOrWhiteSpace(doc.Folder))
                        fileName = Path.Combine(doc.Folder, fileName);
                    // Each entry is written by the document's own Print call, one separate PDF per
                    // document.
                    ZipArchiveEntry entry = archive.CreateEntry(fileName);
                    using (Stream entryStream = entry.Open()) {
                        doc.Print(entryStream);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every invalid file-name character with '_', trims the result, falls back to
        /// "document" if nothing remains and caps the length at 200 characters.
        /// </summary>
        static string GetSafeFileName(string fileName) {
            if (string.IsNullOrWhiteSpace(fileName)) return "document";
            char[] invalidChars = Path.GetInvalidFileNameChars();
            string safe = new string(fileName.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
            safe = safe.Trim();
            if (string.IsNullOrEmpty(safe)) safe = "document";
            if (safe.Length > 200) safe = safe.Substring(0, 200);
            return safe;
        }

        private void ThrowIfDisposed() {
            if (disposed)
                throw new ObjectDisposedException(nameof(Reporter));
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern: the fonts and the list are touched only when called from
        /// Dispose; a call from the finalizer only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposed) {
                if (disposing) {
                    Fonts?.Dispose();
                    Documents.Clear();
                }
                disposed = true;
            }
        }

        ~Reporter() { Dispose(false); }
    }
}
