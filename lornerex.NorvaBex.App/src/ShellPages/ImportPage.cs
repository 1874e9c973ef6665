/*
 * Runs a shell page for bringing data into the service in three ways: uploading picked local
 * files, reading driver cards from attached readers, and listing stored import sources. File
 * imports and card reads run on background tasks. Each task sends bytes through the API's FileSave
 * call, resends while the result is Busy, then calls FileSaveFinalize. The tasks report completion
 * through volatile flags, and Animate consumes those flags on the UI side, re-enabling controls
 * and popping the page on success. Animate also rebuilds the reader and import lists at most once
 * a second, and only when a key string built from the listed items changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.UI;
using lornerex.App.Localization;
using lornerex.NorvaBex.App;
using lornerex.NorvaBex.Core.Services;
using lornerex.NorvaBex.API.Interface;
using SkiaSharp;

namespace ShellPages;

internal class ImportPage : global::ShellCore.MainShellPage
{
	private uiButton? importFilesButton;
	private uiText? headerText;
	private uiText? readersNoteText;
	private uiText? importsNoteText;
	private uiButton? doneButton;
	private uiObject? readersPanel;
	private uiObject? importsPanel;
	/// <summary>
	/// Set when a card read starts, refusing a second read and disabling read buttons; Animate
	/// clears it after seeing cardReadFinished.
	/// </summary>
	private volatile bool isReadingCard;
	private volatile bool cardReadFinished;
	/// <summary>
	/// Message of a failed card read; Animate shows it once, then sets it back to null.
	/// </summary>
	private volatile string? cardReadError;
	/// <summary>
	/// Set before the import task starts, so OnPickFilesClicked refuses a second import until
	/// Animate clears it.
	/// </summary>
	private volatile bool isImportingFiles;
	private volatile bool filesImportFinished;
	/// <summary>
	/// True only when the batch was not cancelled, every file was saved and at least one file was
	/// given.
	/// </summary>
	private volatile bool filesImportSucceeded;
	private uiButton? processedFilesModeButton;
	/// <summary>
	/// The key built in RefreshImportsAsync is never null, so setting this to null always forces a
	/// rebuild.
	/// </summary>
	private string? importsKey;
	/// <summary>
	/// MinValue makes the first Animate call refresh immediately.
	/// </summary>
	private DateTime importsRefreshTime = DateTime.MinValue;
	/// <summary>
	/// Clearing this forces a rebuild whenever at least one reader is listed; an empty reader list
	/// also produces an empty key.
	/// </summary>
	private string readersKey = "";
	private DateTime readersRefreshTime = DateTime.MinValue;

	/// <summary>
	/// Each bbLoc is keyed by its own field name through nameof, so renaming a field changes its
	/// lookup key.
	/// </summary>
	private static readonly bbLoc can = new(nameof(can), nameof(can), bbLocalizationPriority.Default);
	private static readonly bbLoc cao = new(nameof(cao), nameof(cao), bbLocalizationPriority.Default);
	private static readonly bbLoc cap = new(nameof(cap), nameof(cap), bbLocalizationPriority.Default);
	private static readonly bbLoc caq = new(nameof(caq), nameof(caq), bbLocalizationPriority.Default);
	private static readonly bbLoc car = new(nameof(car), nameof(car), bbLocalizationPriority.Default);
	private static readonly bbLoc cas = new(nameof(cas), nameof(cas), bbLocalizationPriority.Default);
	private static readonly bbLoc cat = new(nameof(cat), nameof(cat), bbLocalizationPriority.Default);
	private static readonly bbLoc 쮹 = new(nameof(쮹), nameof(쮹), bbLocalizationPriority.Default);
	private static readonly bbLoc cau = new(nameof(cau), nameof(cau), bbLocalizationPriority.Default);
	private static readonly bbLoc cav = new(nameof(cav), nameof(cav), bbLocalizationPriority.Default);
	private static readonly bbLoc 쯣 = new(nameof(쯣), nameof(쯣), bbLocalizationPriority.Default);
	private static readonly bbLoc 쯦 = new(nameof(쯦), nameof(쯦), bbLocalizationPriority.Default);
	private static readonly bbLoc 쯬 = new(nameof(쯬), nameof(쯬), bbLocalizationPriority.Default);
	private static readonly bbLoc 쮲 = new(nameof(쮲), nameof(쮲), bbLocalizationPriority.Default);
	private static readonly bbLoc 쮝 = new(nameof(쮝), nameof(쮝), bbLocalizationPriority.Default);
	private static readonly bbLoc 쯶 = new(nameof(쯶), nameof(쯶), bbLocalizationPriority.Default);
	private static readonly bbLoc 쮯 = new(nameof(쮯), nameof(쮯), bbLocalizationPriority.Default);
	private static readonly bbLoc 쮮 = new(nameof(쮮), nameof(쮮), bbLocalizationPriority.Default);
	private static readonly bbLoc 쯸 = new(nameof(쯸), nameof(쯸), bbLocalizationPriority.Default);
	private static readonly bbLoc 쮨 = new(nameof(쮨), nameof(쮨), bbLocalizationPriority.Default);
	internal static readonly bbLoc 쮫 = new(nameof(쮫), nameof(쮫), bbLocalizationPriority.Default);
	internal static readonly bbLoc 쯼 = new(nameof(쯼), nameof(쯼), bbLocalizationPriority.Default);
	internal static readonly bbLoc 쯻 = new(nameof(쯻), nameof(쯻), bbLocalizationPriority.Default);
	internal static readonly bbLoc 쯑 = new(nameof(쯑), nameof(쯑), bbLocalizationPriority.Default);
	private static readonly bbLoc 쯰 = new(nameof(쯰), nameof(쯰), bbLocalizationPriority.Default);
	private static readonly bbLoc 쮺 = new(nameof(쮺), nameof(쮺), bbLocalizationPriority.Default);
	private static readonly bbLoc 쯏 = new(nameof(쯏), nameof(쯏), bbLocalizationPriority.Default);
	private static readonly bbLoc 쮗 = new(nameof(쮗), nameof(쮗), bbLocalizationPriority.Default);

	public ImportPage(string? TabName = null, uiStyle? TabStyle = null) : base(TabName, TabStyle)
	{
		BuildLayout();
	}

	private void OnDoneClicked(uiButton b)
	{
		GetShell()?.ShowDriverList();
	}

	private void BuildLayout()
	{
		base.SetTitle((string)can);

		global::쯒.쯨.AddSectionHeader(this, out headerText, (string)cao);

		uiObject buttonRow = global::쯒.쯨.AddPanel(this);

		importFilesButton = global::쯒.쯨.쯒(buttonRow, (string)cap, OnPickFilesClicked, true, false, false, false);

		// The reader, import-source and processed-files mode controls exist only outside the
		// browser. The caption starts at mode 0 until the stored mode has loaded.
		if (!OperatingSystem.IsBrowser())
		{
			processedFilesModeButton = global::쯒.쯨.쯒(buttonRow, GetProcessedFilesModeCaption(0), OnModeClicked, false, false, false, false);
			_ = RefreshModeCaptionAsync();
		}

		if (!OperatingSystem.IsBrowser())
		{
			global::쯒.쯨.AddSectionHeader(this, out uiText readersNote, (string)caq);
			readersNoteText = readersNote;

			readersPanel = global::쯒.쯨.AddPanel(this);

			// Fills the reader panel at once; Animate keeps it current afterwards.
			RefreshReaders();
		}

		if (!OperatingSystem.IsBrowser())
		{
			global::쯒.쯨.AddSectionHeader(this, out uiText importsNote, (string)car);
			importsNoteText = importsNote;

			// Left empty here; the first Animate call fills it because importsRefreshTime starts
			// at MinValue.
			importsPanel = global::쯒.쯨.AddPanel(this);
		}

		global::쯒.쯨.AddHeaderLine(this, "Footer");
		uiObject footer = global::쯒.쯨.AddPanel(this);

		doneButton = global::쯒.쯨.쯒(footer, (string)cas, OnDoneClicked, false, false, false, false);
	}

	/// <summary>
	/// Status is chosen in priority order: error, never run, then whole days since LastRun measured
	/// against UtcNow. For example, 2.7 days ago gives days = 2, while 0.5 days gives days = 0 and
	/// the other text.
	/// </summary>
	private static string FormatImportItem(ImportItem c)
	{
		string status;
		if (!string.IsNullOrEmpty(c.LastError))
			status = 쯰.GetText();
		else if (c.LastRun == DateTime.MinValue)
			status = 쮺.GetText();
		else
		{
			TimeSpan age = DateTime.UtcNow - c.LastRun;
			int days = (int)age.TotalDays;
			status = days == 0 ? 쯏.GetText() : 쮗.GetText(null, [bbLocParam.Count(days)]);
		}
		string typeSuffix = c.Type == global::ShellCore.ImportSourceKind.쯚 ? " *" : "";
		return $"{c.Name}{typeSuffix} ({status})";
	}

	private async Task RefreshImportsAsync()
	{
		if (importsPanel == null) return;
		List<ImportItem> items = await global::lornerex.NorvaBex.App.Services.ImportListStore.LoadAsync();
		// Type is not part of the key, so a change of type alone does not trigger a rebuild.
		string key = string.Join("\n", items.Select(c =>
			$"{c.GUID}|{c.Name}|{c.LastRun.Ticks}|{c.LastError}"));
		if (key == importsKey) return;
		importsKey = key;
		importsPanel.Clear();
		foreach (ImportItem item in items)
		{
			// Copied into a local so each button's lambda captures its own item's GUID.
			string guid = item.GUID;
			global::쯒.쯨.쯒(importsPanel, FormatImportItem(item), _ => base.GetShell()?.ShowImportSource(guid), false, !string.IsNullOrEmpty(item.LastError), false, false);
		}
		global::쯒.쯨.쯒(importsPanel, cat.GetText(), OnNewImportClicked, false, false, false, false);
		Invalidate_Layout();
	}

	private void RefreshReaders()
	{
		if (readersPanel == null) return;
		List<bbgCardReader> readers = bbgServices.Current.Cards.GetReaders();
		// isReadingCard is not in the key, so callers clear readersKey to refresh the buttons'
		// enabled state.
		string key = string.Join("\n", readers.Select(c =>
			$"{c.ReaderName}|{c.CardType}|{c.CardChipSerialNumber}"));
		if (key == readersKey) return;
		readersKey = key;
		readersPanel.Clear();
		if (readers.Count == 0)
		{
			global::쯒.쯨.AddTextLine(readersPanel, 쯣.GetText(), default(SKColor?), false);
			return;
		}
		foreach (bbgCardReader reader in readers)
		{
			switch (reader.CardType)
			{
				case bbgCardType.Driver:
					// Copied into a local so the lambda captures this reader's name.
					string readerName = reader.ReaderName;
					uiButton readButton = global::쯒.쯨.쯒(readersPanel, 쯦.GetText(null, [bbLocParam.Text(reader.CardChipSerialNumber ?? ""), bbLocParam.Text(reader.ReaderName)]),
						_ => ReadDriverCard(readerName), true, false, false, false);
					readButton.IsEnabled = !isReadingCard;
					break;
				case bbgCardType.Unknown:
					global::쯒.쯨.AddTextLine(readersPanel, 쯬.GetText(null, [bbLocParam.Text(reader.ReaderName)]), global::쯒.쯨.NoteColor, false);
					break;
				default:
					global::쯒.쯨.AddTextLine(readersPanel, 쮲.GetText(null, [bbLocParam.Text(reader.ReaderName)]), default(SKColor?), false);
					break;
			}
		}
	}

	private void ReadDriverCard(string readerName)
	{
		// Runs only one read at a time, and only when an API is available.
		if (isReadingCard || GetApi() == null) return;
		isReadingCard = true;
		// Forces the next rebuild so the read buttons show as disabled.
		readersKey = "";
		bbAppProgress_ths log = new bbAppProgress_ths("Driver Card Reader", null);
		uiDialog_Wait dlg = uiDialog_Wait.Show(this, log, 쮝.GetText(), false);
		_ = Task.Run(async () =>
		{
			try
			{
				log.WriteBegin($"[{readerName}]", ConsoleColor.DarkMagenta);
				(byte[] bytes, string name) = bbgServices.Current.Cards.ReadDriverCard(readerName, log);
				log.WriteMessage($"-> {name}", ConsoleColor.White);
				while (true)
				{
					API_FileSave_Response ec = await GetApi().FileSave(new API_FileSave_Request
					{
						Token = GetAccessToken(),
						Data = new FileData
						{
							FileName = name,
							Bytes = bytes
						}
					});
					// Error aborts through the catch below; Busy waits 10 seconds and resends; any
					// other result leaves the loop.
					if (ec.Result == FileSaveResult.Error)
						throw new Exception($"فایل ذخیره لیشدی لور : {name}");
					if (ec.Result != FileSaveResult.Busy) break;
					log.WriteMessage($"تکرار تلاش حل خطا", ConsoleColor.White);
					await Task.Delay(10000);
				}
				await GetApi().FileSaveFinalize(new API_FileSaveFinalize_Request { Token = GetAccessToken() });
				log.WriteEnd($"[{name}]", ConsoleColor.DarkMagenta);
				bytes = null!;
				name = null!;
			}
			catch (System.Exception e)
			{
				log.WriteError(e.Message, "", ConsoleColor.Red);
				cardReadError = e.Message;
			}
			finally
			{
				// Always runs, so Animate clears isReadingCard even when the read or upload
				// throws.
				dlg.DialogResult.Accept();
				cardReadFinished = true;
			}
		});
	}

	private async void OnNewImportClicked(uiButton b)
	{
		// "SCC 1.x" is preselected; only "SCC 2.c" maps to the starred source kind, and any other
		// choice keeps the default enum value.
		string? result = await global::Dialogs.ChoiceDialog.Show(쮹.GetText(), [new uiComboItem("SCC 1.x", cau.GetText()), new uiComboItem("SCC 2.c", cav.GetText())], "SCC 1.x");
		if (result != null)
		{
			ImportItem item = new()
			{
				Type = result == "SCC 2.c" ? global::ShellCore.ImportSourceKind.쯚 : default
			};
			// The item is stored before navigating, so the source page opens with an entry that
			// already exists.
			await global::lornerex.NorvaBex.App.Services.ImportListStore.UpsertAsync(item);
			GetShell()?.ShowImportSource(item.GUID);
		}
	}

	private void ImportFiles(List<string> files)
	{
		// The flag and the button are set on the calling thread before the task starts, so a quick
		// second click is already refused.
		isImportingFiles = true;
		importFilesButton!.IsEnabled = false;
		GetShell().RefreshFastFor(60);
		bbAppProgress_ths log = new bbAppProgress_ths("Process", null);
		uiDialog_Wait dlg = uiDialog_Wait.Show(this, log, 쮯.GetText(), true);
		int total = files.Count;
		_ = Task.Run(async () =>
		{
			int success = 0;
			// Read once per batch; the browser always uses 0, which leaves files in place.
			int shellMode = OperatingSystem.IsBrowser() ? 0 : await global::ShellCore.ShellSession.ProcessedFilesMode.GetValueAsync();
			log.WriteBegin($"-- {total} --", ConsoleColor.DarkMagenta);
			foreach (string path in files)
			{
				// Cancellation is checked before each file, so files after the cancel point are
				// not touched.
				if (log.CancelRequest)
				{
					log.WriteWarning("Canceled", ConsoleColor.Yellow);
					break;
				}
				string fileName = Path.GetFileName(path);
				try
				{
					log.WriteProgress($"-- {success + 1} / {total}: {fileName}", 0d, total, success, ConsoleColor.DarkYellow);
					long fileSize = new System.IO.FileInfo(path).Length;
					// The limit is 33,554,432 bytes. A 40,000,000-byte file is skipped and
					// reported as 38MB, because the division by 1048576 is integer.
					if (fileSize > 32 * 1024 * 1024)
					{
						log.WriteWarning($"فایل زیادیر ({fileSize / 1048576}MB بۆیوک ): {fileName}", ConsoleColor.Yellow);
						continue;
					}
					byte[] bytes = File.ReadAllBytes(path);
					bool saved = false, failed = false;
					// Busy results wait 10 seconds in 100 ms steps, so a cancel is noticed within
					// about 100 ms. A cancel during this loop leaves neither saved nor failed set,
					// and the file is skipped without a message.
					while (!log.CancelRequest)
					{
						API_FileSave_Response ec = await GetApi().FileSave(new API_FileSave_Request
						{
							Token = GetAccessToken(),
							Data = new FileData
							{
								FileName = fileName,
								Bytes = bytes
							}
						});
						if (ec.Result != FileSaveResult.Busy)
						{
							if (ec.Result == FileSaveResult.Error)
								failed = true;
							else
								saved = true;
							break;
						}
						log.WriteMessage($"تکرار تلاش حل خطا", ConsoleColor.White);
						for (int i = 0; i < 100 && !log.CancelRequest; i++)
							await Task.Delay(100);
					}
					if (failed)
					{
						log.WriteError($"فایل ذخیره لنمهدی: {fileName}", "", ConsoleColor.Red);
						continue;
					}
					if (!saved)
						continue;
					// Only saved files count toward success and are moved or deleted.
					success++;
					MoveOrDeleteProcessedFile(path, shellMode, log);
					bytes = null!;
				}
				catch (System.Exception e)
				{
					log.WriteError($"خطا در پردازش {fileName} — {e.Message}", "", ConsoleColor.Red);
				}
			}
			// Finalize runs only for a batch that was not cancelled, and its failures are ignored.
			if (!log.CancelRequest)
			{
				try
				{
					log.WriteMessage($"پایان فراخوانی", ConsoleColor.White);
					await GetApi().FileSaveFinalize(new API_FileSaveFinalize_Request { Token = GetAccessToken() });
				}
				catch { }
			}
			log.WriteEnd($"-- {success} / {total} --", ConsoleColor.DarkMagenta);
			dlg.DialogResult.Accept();
			// With 5 files and 4 saved this is false, so the page stays open.
			filesImportSucceeded = !log.CancelRequest && success == total && total > 0;
			filesImportFinished = true;
			Invalidate(100, false, false);
		});
	}

	protected override void ApplyLanguage()
	{
		base.SetTitle((string)can);
		// Returns while the layout is not yet built; the fields below are only set by BuildLayout.
		if (importFilesButton == null) return;
		headerText!.Setup.Text(cao.GetText());
		importFilesButton.Setup.Caption(cap.GetText());
		readersNoteText?.Setup.Text(caq.GetText());
		importsNoteText?.Setup.Text(car.GetText());
		doneButton!.Setup.Caption(cas.GetText());
		if (processedFilesModeButton != null) _ = RefreshModeCaptionAsync();
		readersKey = "";
		RefreshReaders();
		// Forces the import list to rebuild on the next Animate tick with the new texts.
		importsKey = null;
	}

	public override void Animate(uiAnimationContext ac)
	{
		base.Animate(ac);
		// Each completion flag is consumed once and reset, so its effect runs on only one frame.
		if (filesImportFinished)
		{
			filesImportFinished = false;
			isImportingFiles = false;
			importFilesButton!.IsEnabled = true;
			if (filesImportSucceeded)
			{
				filesImportSucceeded = false;
				GetShell()?.PopPage();
			}
		}
		// Throttles both list refreshes to about once a second; unchanged keys make them return
		// early.
		if (readersPanel != null && (DateTime.UtcNow - readersRefreshTime).TotalSeconds >= 1.0)
		{
			readersRefreshTime = DateTime.UtcNow;
			RefreshReaders();
		}
		if (importsPanel != null && (DateTime.UtcNow - importsRefreshTime).TotalSeconds >= 1.0)
		{
			importsRefreshTime = DateTime.UtcNow;
			_ = RefreshImportsAsync();
		}
		// After a card read, an error shows a dialog and keeps the page open, while success pops
		// the page. Either way, readersKey is reset so the read buttons are enabled again.
		if (!cardReadFinished) return;
		cardReadFinished = false;
		isReadingCard = false;
		readersKey = "";
		if (cardReadError != null)
		{
			string j = cardReadError;
			cardReadError = null;
			uiDialog_Error.Show(new Exception(j), null);
		}
		else
			GetShell()?.PopPage();
		GetShell()?.RefreshFastFor(60);
	}

	/// <summary>
	/// Modes 1 and 2 have their own captions; 0 and any other value fall to the default.
	/// </summary>
	internal static string GetProcessedFilesModeCaption(int mode) => mode switch
	{
		1 => 쯸.GetText(),
		2 => 쮨.GetText(),
		_ => 쮮.GetText()
	};

	private async Task RefreshModeCaptionAsync()
	{
		int mode = await global::ShellCore.ShellSession.ProcessedFilesMode.GetValueAsync();
		processedFilesModeButton?.Setup.Caption(GetProcessedFilesModeCaption(mode));
	}

	private async void OnModeClicked(uiButton b)
	{
		int mode = await global::ShellCore.ShellSession.ProcessedFilesMode.GetValueAsync();
		// The stored mode is preselected; the chosen value is parsed back into an int before it is
		// saved.
		string? result = await global::Dialogs.ChoiceDialog.Show(쮫.GetText(), [new uiComboItem("0", 쯼.GetText()), new uiComboItem("1", 쯻.GetText()), new uiComboItem("2", 쯑.GetText())], mode.ToString());
		if (result != null && int.TryParse(result, out int newMode))
		{
			await global::ShellCore.ShellSession.ProcessedFilesMode.SetValueAsync(newMode);
			processedFilesModeButton?.Setup.Caption(GetProcessedFilesModeCaption(newMode));
		}
	}

	/// <summary>
	/// Mode 0 leaves the file in place, 1 renames it to path plus ".old", and 2 deletes it; other
	/// values do nothing.
	/// </summary>
	internal static void MoveOrDeleteProcessedFile(string path, int shellMode, bbAppProgress_ths log)
	{
		if (shellMode == 0) return;
		try
		{
			if (shellMode == 1)
			{
				string old = path + ".old";
				// File.Move throws if the target exists, so an earlier ".old" copy is removed
				// first.
				if (File.Exists(old)) File.Delete(old);
				File.Move(path, old);
			}
			else if (shellMode == 2)
				File.Delete(path);
		}
		catch (System.Exception e)
		{
			// Failures only warn, because the upload has already been counted as a success.
			log.WriteWarning($"مشكى چوتور مهدي: {Path.GetFileName(path)} — {e.Message}", ConsoleColor.Yellow);
		}
	}

	private async void OnPickFilesClicked(uiButton b)
	{
		if (!isImportingFiles && GetApi() != null)
		{
			string[] files = await bbApp.Storage.PickFilesAsync((string)쯶, ["*"], true);
			// An empty selection starts nothing.
			if (files.Length != 0)
			{
				ImportFiles(new List<string>(files));
			}
		}
	}
}
