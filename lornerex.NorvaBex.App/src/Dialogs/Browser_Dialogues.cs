/*
 * Four modal dialogs share the base 쯒.쯼 and each gathers one kind of user input: a free-text
 * comment, several strings picked from a list, several non-archived drivers from the session
 * dashboard, or a single key picked from a row of buttons. Each dialog has a static async Show
 * that builds the dialog and awaits global::쯒.쯼.쯒(dialog). When that returns true, Show returns
 * the captured result; otherwise it returns null. Results are stored in Accept overrides, or in a
 * button handler for ChoiceDialog, before DialogResult.Accept() is called, so Show can read them
 * after the await.
 */
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dialogs {

   internal class CommentDialog : 쯒.쯼{
      private uiControlText textControl;

      public string Comment { get; private set; } = a.nj.쮲();

      /// <summary>
      /// The title is picked by whether comment is null: an empty but non-null comment still gets
      /// EditTitle. The count is passed to the title text as a bbLocParam.Count parameter.
      /// </summary>
      public CommentDialog(int count, string comment = null) : base((comment != null ? EditTitle : AddTitle).GetText(null, new List<bbLocParam> { bbLocParam.Count(count) }), null, null) {
         // The control returned by base.쯚() is given AcceptCaption as its caption.
         base.쯚().Setup.Caption(AcceptCaption);
         textControl =  Content.Add<uiControlText>(a => a.Setup.
            Layout_Flow().
            Width_Fit().Height_Content().
            Caption(TextCaption).
            CaptionPosition(uiControlCaptionPosition.Top).Multiline(true));
         // Only an edit pre-fills the text, so an add starts with the control's default value.
         if (comment != null) {
            textControl.Value = comment;
         }
      }
      protected override void Accept() {
         // A null Value falls back to the same a.nj.쮲() default that the property starts with, so
         // Comment is never null after Accept.
         Comment = textControl.Value ?? a.nj.쮲();
         DialogResult.Accept();
      }
      public static async Task<string> Show(int count, string comment = null) {
         CommentDialog dialog = new CommentDialog(count, comment);
         // A null result tells the caller the dialog was not accepted, which is different from an
         // accepted comment that happens to be empty.
         return await global::쯒.쯼.쯒(dialog) ? dialog.Comment : null;
      }
      private static readonly bbLoc EditTitle = new bbLoc(a.nj.쯦쮢(), a.nj.쯦쯣(), bbLocalizationPriority.InApp, a.nj.쯦쯦());
      private static readonly bbLoc AddTitle = new bbLoc(a.nj.쯦쯬(), a.nj.쯦쮲(), bbLocalizationPriority.InApp, a.nj.쯦쮝());
      private static readonly bbLoc AcceptCaption = new bbLoc(a.nj.쯦쯶(), a.nj.쯦쮯(), bbLocalizationPriority.InApp, a.nj.쯦쮮());
      private static readonly bbLoc TextCaption = new bbLoc(a.nj.쯦쯸(), a.nj.쯦쮨(), bbLocalizationPriority.InApp, a.nj.쯦쮫());
   }

   internal class ValueSelectDialog : 쯒.쯼 {
      private uiTable table;
      private List<string> selected = new List<string>();
      private bbDataSource dataSource;
      public ValueSelectDialog(IEnumerable<string> values, IEnumerable<string> preselected = null) : base((string)Title, null, null) {
         FitToWindow();
         dataSource = new bbDataSource();
         dataSource.Header.AddColumn<Row>(a => a.Value, a.nj.쯦쯼()).WithCaption(ValueCaption).WithFillWidth();
         table = Content.Add<uiTable>(t => t.Setup.Layout_Dock_Fill().Width(a.nj.쯞쯐()).Height_Fit());
         table.SetDataSource(dataSource);
         table.SelectionMode = uiTableSelectionMode.Multi;
         // Each string is wrapped in a Row because the column is bound to Row.Value. Duplicate
         // strings become separate rows. Select enumerates values, so a null values argument
         // throws here.
         dataSource.Load(values.Select(v => new Row { Value = v }).Cast<object>().ToList());
         if (preselected != null) {
            // The HashSet gives constant-time lookups for each row. With preselected {"x"} and
            // values {"x","y","x"}, both "x" rows get selected.
            HashSet<string> preselectedSet = new HashSet<string>(preselected);
            if (preselectedSet.Count > 0) { table.SelectData<Row>(delegate (Row r) { return preselectedSet.Contains(r.Value); }); }
         }
      }
      protected override void Accept() {
         // The selection is read only at accept time, so later changes to the table do not affect
         // the result.
         selected = table.GetSelectedData<Row>().Select(a => a.Value).ToList();
         DialogResult.Accept();
      }
      public static async Task<List<string>> Show(IEnumerable<string> values, IEnumerable<string> preselected = null) {
         ValueSelectDialog dialog = new ValueSelectDialog(values, preselected);
         return await global::쯒.쯼.쯒(dialog) ? dialog.selected : null;
      }
      private static readonly bbLoc Title = new bbLoc(a.nj.쯦쯻(), a.nj.쯦쯑(), bbLocalizationPriority.InApp, a.nj.쯦쯰());
      private static readonly bbLoc ValueCaption = new bbLoc(a.nj.쯦쮺(), a.nj.쯦쯏(), bbLocalizationPriority.InApp, a.nj.쯦쮗());
      private class Row{
         public string Value { get; set; } = a.nj.쮲();
      }
   }

   internal class DriverSelectDialog : 쯒.쯼 {
      private uiTable table;
      private List<DashBoardDriver> selectedDrivers = new List<DashBoardDriver>();
      private bbDataSource dataSource;
      public DriverSelectDialog(IEnumerable<string> preselectedIdentities = null) : base((string)Title, null, null) {
         FitToWindow();
         BuildTable();
         if (preselectedIdentities != null) {
            HashSet<string> preselectedSet = new HashSet<string>(preselectedIdentities);
            // Matching is done by Identity. Archived drivers are never loaded, so a preselected
            // identity that belongs to one selects nothing.
            if (preselectedSet.Count > 0) { table.SelectData<DashBoardDriver>(delegate (DashBoardDriver c) { return preselectedSet.Contains(c.Identity); }); }
         }
      }
      private void BuildTable() {
         dataSource = new bbDataSource();
         bbDataHeader header = dataSource.Header;
         header.AddColumn<DashBoardDriver>(a => a.FullName, a.nj.쯦쯞()).WithCaption(NameCaption).WithWidth(ParseValue(a.nj.쯦쮄()));
         header.AddColumn<DashBoardDriver>(a => a.Identity, a.nj.쯦쯼()).WithCaption(IdentityCaption).WithWidth(ParseValue(a.nj.쯦쯫()));
         table = Content.Add<uiTable>(t => t.Setup.Layout_Dock_Fill().Width(a.nj.쯞쮂()).Height_Fit());
         table.SetDataSource(dataSource);
         // This sort key is the same key used for the FullName column, so rows are ordered by
         // name, ascending.
         dataSource.Header.Sort(a.nj.쯦쯞(), bbDataSortDirection.Ascending);
         table.SelectionMode = uiTableSelectionMode.Multi;
         // The null-conditional means a missing dashboard or driver list leaves the table empty
         // while the dialog still opens.
         List<DashBoardDriver> drivers = global::ShellCore.ShellSession.GetDashboard()?.Drivers;
         if (drivers != null) {
            dataSource.Load(drivers.Where(c => !c.Archived).ToList());
         }
      }
      protected override void Accept() {
         selectedDrivers = table.GetSelectedData<DashBoardDriver>();
         DialogResult.Accept();
      }
      public static async Task<List<DashBoardDriver>> Show(IEnumerable<string> preselectedIdentities = null) {
         DriverSelectDialog dialog = new DriverSelectDialog(preselectedIdentities);
         return await global::쯒.쯼.쯒(dialog) ? dialog.selectedDrivers : null;
      }
      private static readonly bbLoc Title = new bbLoc(a.nj.쯦쮣(), a.nj.쯦쯎(), bbLocalizationPriority.InApp, a.nj.쯦쮻());
      private static readonly bbLoc NameCaption = new bbLoc(a.nj.쯦쯀(), a.nj.쯦쮅(), bbLocalizationPriority.InApp, a.nj.쯦쯟());
      private static readonly bbLoc IdentityCaption = new bbLoc(a.nj.쯦쯕(), a.nj.쯦쯨(), bbLocalizationPriority.InApp, a.nj.쯦쮍());
   }

    internal class ChoiceDialog : 쯒.쯼 {
      private string chosenKey;

      public ChoiceDialog(string title, IEnumerable<(string key, string caption, string color)> items, string selectedKey = null) : base(title, null, null) {
         ((uiObject)base.쯚()).IsVisible = false;
         base.Content.Add(delegate (uiObject a) {
            a.Setup.Layout_Flow().Width_Fit().Height_Content();
            foreach ((string key, string caption, string color) in items) {
               // Clicking a button stores its key and accepts at once. The key == selectedKey flag
               // is passed to the matching item's button.
               global::쯒.쯨.쯒(a, caption, delegate (uiButton _a) {
                  chosenKey = key;
                  DialogResult.Accept();
               }, key == selectedKey, false, false, false);
               // When an item has a non-empty color string, that string is added as a text line
               // after the item's button.
               if (!string.IsNullOrEmpty(color)) {
                  global::쯒.쯨.AddTextLine(a, color, null, true);
               }
            }
         });
      }
      public static Task<string> Show(string title, IEnumerable<uiComboItem> g, string selectedKey = null) {
         // Combo items are turned into tuples with a null color, so no text lines are added.
         return Show(title, g.Select(a => (a.Key, a.Caption, (string)null)), selectedKey);
      }
      public static async Task<string> Show(string title, IEnumerable<(string key, string caption, string color)> items, string selectedKey = null) {
         ChoiceDialog dialog = new ChoiceDialog(title, items, selectedKey);
         // chosenKey is only read after an accept, because the button handler is the only place
         // that sets it.
         if (await global::쯒.쯼.쯒(dialog)) {
            return dialog.chosenKey;
         }
         return null;
      }
   }
}
