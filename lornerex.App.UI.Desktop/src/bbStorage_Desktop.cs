/*
 * Picks files, folders and save paths through native dialogs, wrapping each synchronous result in
 * an already completed Task. Open and folder picks use NativeFileDialogSharp. Save picks call the
 * Win32 GetSaveFileNameW on Windows and use NativeFileDialogSharp elsewhere. Filters are extension
 * lists, and each entry may hold several comma-separated extensions. The first extension of the
 * first entry is appended to a save path that has none. A cancelled dialog yields an empty array
 * or null.
 */
using System.Runtime.InteropServices;
using lornerex.App.Storage;

namespace lornerex.App.UI;

/// <summary>
/// Desktop file storage opening native OS file dialogs (via NativeFileDialogSharp).
/// </summary>
public class bbStorage_Desktop : bbStorage
{
	public override Task<string[]> PickFilesAsync(string title = "Select files", string[]? filters = null, bool multiSelect = true)
	{
		string? filterSpec = null;
		// Entries are joined with semicolons, so {"png", "jpg,jpeg"} becomes "png;jpg,jpeg" for
		// the dialog library.
		if (filters?.Length > 0)
			filterSpec = string.Join(";", filters);

		if (multiSelect)
		{
			var result = NativeFileDialogSharp.Dialog.FileOpenMultiple(filterSpec);
			if (result.IsOk && result.Paths != null)
				return Task.FromResult(result.Paths.ToArray());
		}
		else
		{
			var result = NativeFileDialogSharp.Dialog.FileOpen(filterSpec);
			if (result.IsOk && result.Path != null)
				return Task.FromResult(new[] { result.Path });
		}

		// Reached on cancel or a null path in either branch, so callers get an empty array rather
		// than null.
		return Task.FromResult(Array.Empty<string>());
	}

	public override Task<string?> PickFolderAsync(string title = "Select folder", string? defaultPath = null)
	{
		var result = NativeFileDialogSharp.Dialog.FolderPicker(defaultPath);

		if (result.IsOk && result.Path != null)
			return Task.FromResult<string?>(result.Path);

		return Task.FromResult<string?>(null);
	}

	public override Task<string?> PickSaveFileAsync(string title = "Save file", string? defaultPath = null, string[]? filters = null)
	{
		if (OperatingSystem.IsWindows())
			return Task.FromResult(PickSaveFileWindows(title, defaultPath, filters));

		// Fallback for non-Windows platforms
		string? filterSpec = null;
		if (filters?.Length > 0)
			filterSpec = string.Join(";", filters);

		var result = NativeFileDialogSharp.Dialog.FileSave(filterSpec, defaultPath);
		if (result.IsOk && result.Path != null)
		{
			// Example: filters {"txt,log"} and a chosen path "notes" give "notes.txt", since only
			// the first extension of the first entry is used.
			var path = result.Path;
			// Add extension if not provided
			if (filters?.Length > 0 && !Path.HasExtension(path))
				path += "." + filters[0].Split(',')[0].Trim();
			return Task.FromResult<string?>(path);
		}

		return Task.FromResult<string?>(null);
	}

	/// <summary>
	/// Windows native Save As dialog with filters, default extension and overwrite prompt.
	/// </summary>
	private static string? PickSaveFileWindows(string title, string? defaultPath, string[]? filters)
	{
		// Extract directory and filename from defaultPath
		string? initialDir = null;
		string initialFile = "";
		// A defaultPath naming an existing folder becomes the start folder. Otherwise it is split
		// into a file name to prefill and a parent folder, used only if that folder exists.
		if (!string.IsNullOrWhiteSpace(defaultPath))
		{
			if (Directory.Exists(defaultPath))
				initialDir = defaultPath;
			else
			{
				initialFile = Path.GetFileName(defaultPath);
				var dir = Path.GetDirectoryName(defaultPath);
				if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
					initialDir = dir;
			}
		}

		// Build null-separated filter string: "Description (*.ext)\0*.ext\0\0"
		string? filterStr = null;
		string? defExt = null;
		if (filters?.Length > 0)
		{
			filterStr = "";
			foreach (var f in filters)
			{
				// Example: the entry "jpg, jpeg" gives the globs "*.jpg;*.jpeg" and appends "JPG,
				// JPEG (*.jpg;*.jpeg)\0*.jpg;*.jpeg\0".
				var globs = string.Join(";", f.Split(',').Select(x => "*." + x.Trim()));
				filterStr += $"{f.ToUpperInvariant()} ({globs})\0{globs}\0";
			}
			// The extra null char closes the list, so it ends in two nulls.
			filterStr += "\0";
			defExt = filters[0].Split(',')[0].Trim();
		}

		// Allocate the Unicode path buffer
		const int SAVE_PATH_CHARS = 4096;
		// Two bytes per UTF-16 char. The dialog writes the chosen path into this unmanaged buffer,
		// and the finally block frees it.
		var pathPtr = Marshal.AllocHGlobal(SAVE_PATH_CHARS * 2);
		try
		{
			// Pre-fill the buffer with the initial filename
			var preFill = new char[SAVE_PATH_CHARS];
			// Copying stops one char short of the buffer, so the zeroed last char keeps the
			// prefilled name null-terminated.
			for (int i = 0; i < initialFile.Length && i < SAVE_PATH_CHARS - 1; i++)
				preFill[i] = initialFile[i];
			Marshal.Copy(preFill, 0, pathPtr, SAVE_PATH_CHARS);

			var ofn = new OPENFILENAMEW
			{
				lStructSize = Marshal.SizeOf<OPENFILENAMEW>(),
				lpstrFilter = filterStr,
				nFilterIndex = 1,
				lpstrFile = pathPtr,
				nMaxFile = SAVE_PATH_CHARS,
				lpstrInitialDir = initialDir,
				lpstrTitle = title,
				lpstrDefExt = defExt,
				Flags = OFN_OVERWRITEPROMPT | OFN_NOCHANGEDIR | OFN_PATHMUSTEXIST | OFN_EXPLORER
			};

			// A false return covers both cancel and failure, and both give null.
			bool ok = GetSaveFileNameW(ref ofn);
			if (!ok)
				return null;

			// Reads up to the first null char, which ends the path the dialog wrote.
			var result = Marshal.PtrToStringUni(pathPtr);
			if (string.IsNullOrWhiteSpace(result))
				return null;

			// Ensure extension present
			if (defExt != null && !Path.HasExtension(result))
				result += "." + defExt;

			return result;
		}
		finally
		{
			Marshal.FreeHGlobal(pathPtr);
		}
	}

	/// <summary>Win32 OPENFILENAMEW structure.</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	private struct OPENFILENAMEW
	{
		/// <summary>
		/// Field order and types must match the native layout because the struct goes to the native
		/// call by reference, and lStructSize gives that call the size to expect.
		/// </summary>
		public int lStructSize;
		public nint hwndOwner;
		public nint hInstance;
		public string? lpstrFilter;
		public nint lpstrCustomFilter;
		public int nMaxCustFilter;
		public int nFilterIndex;
		public nint lpstrFile;
		public int nMaxFile;
		public nint lpstrFileTitle;
		public int nMaxFileTitle;
		public string? lpstrInitialDir;
		public string? lpstrTitle;
		public int Flags;
		public short nFileOffset;
		public short nFileExtension;
		public string? lpstrDefExt;
		public nint lCustData;
		public nint lpfnHook;
		public nint lpTemplateName;
		public nint pvReserved;
		public int dwReserved;
		public int FlagsEx;
	}

	[DllImport("comdlg32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
	private static extern bool GetSaveFileNameW(ref OPENFILENAMEW ofn);

	private const int OFN_OVERWRITEPROMPT = 0x00000002;
	private const int OFN_NOCHANGEDIR = 0x00000008;
	private const int OFN_PATHMUSTEXIST = 0x00000800;
	private const int OFN_EXPLORER = 0x00080000;
}
