// Small working replacement for NativeFileDialogSharp: file and folder dialogs shown with zenity (Debian package zenity).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace NativeFileDialogSharp
{
    public class DialogResult
    {
        public string Path { get; }
        public IReadOnlyList<string> Paths { get; }
        public bool IsOk { get; }
        public bool IsCancelled { get; }
        public bool IsError => ErrorMessage != null;
        public string ErrorMessage { get; }

        internal DialogResult(bool ok, bool cancelled, IReadOnlyList<string> paths, string error)
        {
            IsOk = ok;
            IsCancelled = cancelled;
            Paths = paths;
            Path = paths?.FirstOrDefault();
            ErrorMessage = error;
        }
    }

    /// <summary>
    /// The four dialogs. A filter list is "png,jpg;pdf": groups separated by ';', extensions of a
    /// group by ','; "*" is all files. Cancel gives IsCancelled; a missing zenity or display gives IsError.
    /// </summary>
    public static class Dialog
    {
        public static DialogResult FileOpen(string filterList = null, string defaultPath = null)
            => Run(new List<string>(), filterList, defaultPath, false);

        public static DialogResult FileOpenMultiple(string filterList = null, string defaultPath = null)
            => Run(new List<string> { "--multiple" }, filterList, defaultPath, true);

        public static DialogResult FolderPicker(string defaultPath = null)
            => Run(new List<string> { "--directory" }, null, defaultPath, false);

        public static DialogResult FileSave(string filterList = null, string defaultPath = null)
            => Run(new List<string> { "--save", "--confirm-overwrite" }, filterList, defaultPath, false);

        private static DialogResult Run(List<string> args, string filterList, string defaultPath, bool multiple)
        {
            args.Insert(0, "--file-selection");
            args.Add("--separator=\n");
            if (!string.IsNullOrEmpty(defaultPath))
                args.Add("--filename=" + (Directory.Exists(defaultPath) ? defaultPath.TrimEnd('/') + "/" : defaultPath));
            if (!string.IsNullOrEmpty(filterList))
            {
                foreach (string group in filterList.Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    var globs = group.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim().TrimStart('*', '.')).Select(e => e.Length == 0 ? "*" : "*." + e);
                    args.Add("--file-filter=" + string.Join(" ", globs));
                }
            }

            // The library shows its dialogs through the native file dialog library it ships with;
            // this stub instead starts the zenity program, reads all of its output and waits for
            // it to exit, reading exit code 1 as a cancel and any other non-zero code as an error.
            var psi = new ProcessStartInfo("zenity") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            foreach (var a in args) psi.ArgumentList.Add(a);
            try
            {
                using var p = Process.Start(psi);
                string output = p.StandardOutput.ReadToEnd();
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode == 1) return new DialogResult(false, true, null, null);
                if (p.ExitCode != 0) return new DialogResult(false, false, null, string.IsNullOrWhiteSpace(error) ? "zenity exit code " + p.ExitCode : error.Trim());
                var paths = output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(s => s.TrimEnd('\r')).ToList();
                if (paths.Count == 0) return new DialogResult(false, true, null, null);
                return new DialogResult(true, false, multiple ? paths : paths.Take(1).ToList(), null);
            }
            catch (Exception ex)
            {
                return new DialogResult(false, false, null, ex.Message);
            }
        }
    }
}
