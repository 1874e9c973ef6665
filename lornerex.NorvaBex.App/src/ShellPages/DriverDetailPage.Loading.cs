using lornerex.App;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.TimelinePages;

namespace ShellPages;

// The parts of the message page ShellPages.DriverDetailPage that no file holds: loading the driver (live) or an
// evaluation export (from a file), and the handlers of its action buttons (DriverDetailPage.Toolbar.cs, AddActionButtons(uiObject)).
internal partial class DriverDetailPage
{
	private static readonly lornerex.App.Localization.bbLoc saveCommentLoc = new(nameof(saveCommentLoc), nameof(saveCommentLoc), lornerex.App.Localization.bbLocalizationPriority.Default);
	private static readonly lornerex.App.Localization.bbLoc passwordLoc = new(nameof(passwordLoc), nameof(passwordLoc), lornerex.App.Localization.bbLocalizationPriority.Default);

	/// <summary>Loads the driver named by driverIdentity with documents, data and evaluation, and shows it.</summary>
	private async void LoadDriver()
	{
		if (driverIdentity == null || GetApi() == null)
			return;
		try
		{
			var response = await GetApi().DriverLoad(new API_DriverLoad_Request { Token = base.GetAccessToken(), DriverIdentity = driverIdentity, Documents = true, Data = true, Evaluation = true });
			Show(response.Driver);
		}
		catch (Exception ex)
		{
			await uiDialog_Error.Show(ex);
		}
	}

	/// <summary>Evaluates the loaded export with the page's regulations and shows the result.</summary>
	private async void EvaluateExport()
	{
		if (export == null || GetApi() == null)
			return;
		try
		{
			export.Regulations = regulationSet.ToList();
			var response = await GetApi().DriverEvaluateCustom(new API_DriverEvaluateCustom_Request { Token = base.GetAccessToken(), Export = export });
			Show(response.Driver);
		}
		catch (Exception ex)
		{
			await uiDialog_Error.Show(ex);
		}
	}

	/// <summary>Picks an evaluation file (as the evaluation page writes it: <see cref="DesktopCore.EvaluationFile"/>) and evaluates it.</summary>
	internal async void OpenEvaluationFile()
	{
		try
		{
			string[] files = await bbApp.Storage.PickFilesAsync(bdc.GetText(), [Common.Literals.FileExtension(), Common.Literals.ProtectedFileExtension()], false);
			if (files == null || files.Length == 0)
				return;
			var data = await File.ReadAllBytesAsync(files[0]);
			string? password = null;
			if (DesktopCore.EvaluationFile.IsProtected(data) && (password = await uiDialog_Input.ShowPassword(passwordLoc.GetText(), null)) == null)
				return;
			export = await DesktopCore.EvaluationFile.Open(data, password);
			exportName = Path.GetFileName(files[0]);
			showsExport = true;
			regulationSet.Clear();
			foreach (var regulation in export?.Regulations ?? new List<DriverRegulation>())
				regulationSet.Add(regulation);
			expandOnLoad = true;
			this.UpdateToolbar();
			EvaluateExport();
		}
		catch (Exception ex)
		{
			await uiDialog_Error.Show(ex);
		}
	}

	/// <summary>Shows a loaded driver: the timeline tree, the evaluation period, the tables and the pending message.</summary>
	private void Show(Driver c)
	{
		driver = c;
		if (driver == null)
			return;
		if (!showsExport)
		{
			regulationSet.Clear();
			foreach (var regulation in driver.Regulations)
				regulationSet.Add(regulation);
		}
		regulationSource.Load(regulationSet.Cast<object>().ToList());
		eventSource.Load(WelmerioTimeline.CollectEvents(driver).Where(e => IsInPeriod((DateTime)e.Key.TimeBegin, e.TimeEnd ?? DateTime.MinValue)).Cast<object>().ToList());
		var evaluated = driver.Evaluation?.RegulationEvaluations?.SelectMany(r => r.Messages).Where(m => m != null && m.TimeBegin != DateTime.MinValue).ToList();
		evaluationPeriod = evaluated != null && evaluated.Count > 0 ? (evaluated.Min(m => m.TimeBegin), evaluated.Max(m => m.TimeEnd == DateTime.MinValue ? m.TimeBegin : m.TimeEnd)) : null;
		regulationNodePrefix = TextResources.StringTable.RegulationEvaluationIdPrefix();
		timeline.Nodes.Clear();
		var node = timeline.AddDriver(driver);
		loadedOnce = true;
		LoadEvaluation();
		SelectPendingMessage(node);
		UpdateSelectionInfo();
		this.UpdateToolbar();
	}

	/// <summary>The message rows' ways on (overview tab): the selected message is opened in the detail tab.</summary>
	private void OpenSelectedMessage(uiButton c)
	{
		if (messageTable.SelectedRow is not Message message)
			return;
		selectedMessageIndex = messages.IndexOf(message);
		SelectMessage(message);
		tabs.SelectedPage = messageDetailPage;
		OnTabChanged(tabs);
	}

	private void OnInfoPrevClick(uiButton c) => Info_Prev(c);

	private void OnInfoNextClick(uiButton c) => Info_Next(c);

	private void OnPrintClick(uiButton c) => PrintEvaluation();

	private void OnSelectInterval() => SelectInterval();

	/// <summary>The selected document's period is shown on the timeline.</summary>
	private void ShowDocumentPeriod(uiButton c)
	{
		if (documentTable.SelectedRow is DriverDocument document)
			OnDocumentRowClick(this, new RowClickEventArgs { Data = document });
	}

	/// <summary>The selected document is edited and saved.</summary>
	private async void EditDocument(uiButton c)
	{
		if (documentTable.SelectedRow is not DriverDocument document || driverIdentity == null)
			return;
		var edited = await lornerex.NorvaBex.App.Module.Driver._edit.DialogEdit.DialogToEdit(document);
		if (edited == null)
			return;
		await GetApi().DriverDocumentSave(new API_DriverDocumentSave_Request { Token = base.GetAccessToken(), DriverIdentity = driverIdentity, Document = edited });
		PrepareToShow();
	}

	/// <summary>The selected document is deleted after a confirmation.</summary>
	private async void DeleteDocument(uiButton c)
	{
		if (documentTable.SelectedRow is not DriverDocument document || driverIdentity == null)
			return;
		if (!await uiDialog_Confirm.Show(lornerex.NorvaBex.API.Localization.locDocuments.GetText(document.Type)))
			return;
		await GetApi().DriverDocumentDelete(new API_DriverDocumentDelete_Request { Token = base.GetAccessToken(), DriverIdentity = driverIdentity, DocumentIdentity = document.Identity });
		PrepareToShow();
	}

	/// <summary>A document is added for the selected document's period (checked against the undocumented periods).</summary>
	private async void AddDocument(uiButton c)
	{
		if (documentTable.SelectedRow is not DriverDocument selected || driverIdentity == null || driver == null)
			return;
		var (document, _) = await lornerex.NorvaBex.App.Module.Driver._edit.DialogEdit.DialogToAdd(new DriverDocument { TimeBegin = selected.TimeBegin, TimeEnd = selected.TimeEnd });
		if (document == null || !await lornerex.NorvaBex.App.Module.Driver._edit.DialogEdit.AskForConflict_UndocumentedPeriod(driver, document))
			return;
		document.Identity = Guid.NewGuid().ToString();
		await GetApi().DriverDocumentSave(new API_DriverDocumentSave_Request { Token = base.GetAccessToken(), DriverIdentity = driverIdentity, Document = document });
		PrepareToShow();
	}

	private void OnAddRegulationClick(uiButton c) => AddRegulation();

	/// <summary>The selected regulation is taken out of the evaluation.</summary>
	private async void RemoveRegulation(uiButton c)
	{
		if (regulationTable.SelectedRow is DriverRegulation regulation)
			await ChangeRegulations(set => set.Remove(regulation));
	}

	/// <summary>Changes the regulations of the evaluation and evaluates the driver (or the export) with them.</summary>
	private async Task ChangeRegulations(Action<HashSet<DriverRegulation>> change)
	{
		change(regulationSet);
		if (export == null && driver != null)
			export = new DriverEvaluationExport { Driver = driver, Data = new DriverEvaluationExportData { Sources = driver.DriverData.Sources.Select(DriverEvaluationExportSource.FromSource).ToList() }, EvaluationTime = DateTime.UtcNow };
		EvaluateExport();
		await Task.CompletedTask;
	}

	/// <summary>Message action: the message is marked processed.</summary>
	private Task Archive(Message m) => MarkProcessed(m);

	/// <summary>Message action: the message is set active again.</summary>
	private async Task Restore(Message m)
	{
		if (await SetMessageState(m, MessageState.Active))
			ShowMessageInfo();
	}

	/// <summary>Message action: the comment is cleared.</summary>
	private async Task Anonymize(Message m)
	{
		if (await SetMessageState(m, null, ""))
			ShowMessageInfo();
	}

	/// <summary>Message action: an editor for the comment is shown under the rows; its button saves it.</summary>
	private Task Edit(Message m)
	{
		var editor = messageDetail.Add<uiControlText>(t => t.Setup.Layout_Dock_Top().Width_Fit().Value(m.REF_Context?.Comment ?? ""));
		global::쯒.쯨.쯒(messageDetail, saveCommentLoc.GetText(), async _ => { await SaveComment(editor, m); ShowMessageInfo(); }, false);
		return Task.CompletedTask;
	}

	/// <summary>The source of a citation (the regulation's official text) is opened in the browser.</summary>
	private void ShowRegulationSource(string sourceId)
	{
		var citation = currentMessage == null ? null : lornerex.NorvaBex.API.Localization.locMessageHelp.Citations(currentMessage.MessageID, null).FirstOrDefault(c => c.SourceId == sourceId);
		if (!string.IsNullOrEmpty(citation?.SourceUrl))
			bbApp.Media.OpenLink(citation.SourceUrl);
	}
}
