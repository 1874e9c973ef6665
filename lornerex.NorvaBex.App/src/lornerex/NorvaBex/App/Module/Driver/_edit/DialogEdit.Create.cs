using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Core.Localization;

namespace lornerex.NorvaBex.App.Module.Driver._edit;

/// <summary>The constructor of the driver document dialog: type, begin and end, and (when adding) the transfer tick.</summary>
internal partial class DialogEdit
{
  /// <param name="child">The document to edit, or the prefilled values of a new one.</param>
  /// <param name="isAdd">A new document: the transfer tick is shown.</param>
  /// <param name="transfer">The transfer tick's starting state.</param>
  private DialogEdit(DriverDocument? child, bool isAdd, bool transfer)
    : base(isAdd ? LocText.bb_NorvaBex_Localization_Driver_Document_Add.GetText() : LocText.bb_NorvaBex_Localization_Driver_Document_Edit.GetText())
  {
    _source = child;

    _type_input = Content.Add<uiControlCombo>(c =>
    {
      c.Setup.Layout_Dock_Top(uiAlign.Stretch).Caption(LocText.bb_NorvaBex_Localization_Driver_Document_Type);
      foreach (DriverDocumentType type in Enum.GetValues<DriverDocumentType>())
        c.Setup.Item(type.ToString(), locDocuments.GetText(type));
      c.Setup.Value((child?.Type ?? default).ToString());
    });
    _time_begin = Content.Add<uiControlDateTime>(c => c.Setup.Layout_Dock_Top(uiAlign.Stretch)
      .Caption(LocText.bb_NorvaBex_Localization_Driver_Document_Begin).IsUtcValue(true)
      .Value(child != null && child.TimeBegin != DateTime.MinValue ? child.TimeBegin : null));
    _time_end = Content.Add<uiControlDateTime>(c => c.Setup.Layout_Dock_Top(uiAlign.Stretch)
      .Caption(LocText.bb_NorvaBex_Localization_Driver_Document_End).IsUtcValue(true)
      .Value(child != null && child.TimeEnd != DateTime.MinValue ? child.TimeEnd : null));
    if (isAdd)
      _chkLink = Content.Add<uiCheckText>(c => c.Setup.Layout_Dock_Top(uiAlign.Stretch)
        .Caption(LocText.bb_NorvaBex_Localization_Driver_Document_Transfer.GetText()).Checked(transfer));
  }
}
