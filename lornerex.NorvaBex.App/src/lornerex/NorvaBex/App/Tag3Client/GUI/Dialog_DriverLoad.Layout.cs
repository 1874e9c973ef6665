/*
 * Builds the driver dialog: on the left a tree of the driver and its evaluated regulations, on the
 * right headers over a regulations table and a card-events table, then the evaluation and saved
 * lines. The constructor lays out controls and columns with empty header texts. layout_Refresh
 * later writes all four texts from CurrentDriver and LastSavedStamp and invalidates the layout.
 * DriverTree.LoadDriver fills the tree and returns a DriverTreeNode, which layout_Tree selects
 * when nothing is selected. message_SetState sends a message's state to the API and copies it onto
 * the local message only after success.
 */
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Reporter;

namespace lornerex.NorvaBex.App.Tag3Client.GUI
{
    /// <summary>
    /// The layout and state of the driver dialog: the driver's tree (the driver and its evaluated
    /// regulations), the table of its own and inherited regulations, the table of its card events,
    /// the evaluation and the saved stamp.
    /// </summary>
    internal partial class Dialog_DriverLoad
    {
        /// <summary>
        /// Each text uses its field name as key and default; GetText reads it when a layout method
        /// runs.
        /// </summary>
        private static readonly bbLoc loc_Caption = new(nameof(loc_Caption), nameof(loc_Caption), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Regulations = new(nameof(loc_Regulations), nameof(loc_Regulations), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Events = new(nameof(loc_Events), nameof(loc_Events), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Evaluation = new(nameof(loc_Evaluation), nameof(loc_Evaluation), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Evaluating = new(nameof(loc_Evaluating), nameof(loc_Evaluating), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Saved = new(nameof(loc_Saved), nameof(loc_Saved), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Time = new(nameof(loc_Time), nameof(loc_Time), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Regulation = new(nameof(loc_Regulation), nameof(loc_Regulation), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Scope = new(nameof(loc_Scope), nameof(loc_Scope), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Inherited = new(nameof(loc_Inherited), nameof(loc_Inherited), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Event = new(nameof(loc_Event), nameof(loc_Event), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_End = new(nameof(loc_End), nameof(loc_End), bbLocalizationPriority.Normal);
        private static readonly bbLoc loc_Vehicle = new(nameof(loc_Vehicle), nameof(loc_Vehicle), bbLocalizationPriority.Normal);

        /// <summary>The driver the dialog loads.</summary>
        public string? DriverIdentity { get; set; }

        /// <summary>A driver with its data in text rows, evaluated on request.</summary>
        public DriverEvaluationExport? EvaluationExport { get; set; }

        /// <summary>
        /// While null, the evaluation text lists nothing and message_SetState returns false.
        /// </summary>
        private Driver? CurrentDriver;
        private (DateTime Begin, DateTime End)? DriverTimeRange;
        private string? CompanyCountryCode;
        /// <summary>
        /// When true, layout_ManageDriverFile shows the saved text; otherwise that line is blank.
        /// </summary>
        private bool LastSavedStamp;

        private readonly DriverTree Tree_Driver;
        /// <summary>
        /// A regulation row is marked inherited exactly when this list Contains it, which compares
        /// using the row type's Equals.
        /// </summary>
        private readonly List<DriverRegulation> RegulationsInherited = new();
        private readonly Tag3Table Table_Regulations;
        private readonly Tag3Table Table_Events;
        private readonly uiText text_Regulations, text_Events, text_Evaluation, text_Saved;

        /// <summary>The node selected before, or null.</summary>
        private string? SelectedNodeID => Tree_Driver.Tree.SelectedNode?.Identity;

        public Dialog_DriverLoad() : base(loc_Caption.GetText())
        {
            WindowControl.Setup.Width_Fit().Height_Fit();
            // The tree is docked left, 20x wide. The panel beside it fills the remaining space and
            // stacks its children top-down with 0.25h spacing.
            Tree_Driver = new DriverTree(Content.Add<uiTree>(t => t.Setup.Layout_Dock_Left().Width("20x").Height_Fit()));
            var panel = Content.Add<uiObject>(p => p.Setup.Layout_Dock_Fill().Size_Fit().Spacing("0.25h"));
            // The order of adds sets the vertical order: regulations header, its table, events
            // header, its table, then the evaluation and saved lines.
            text_Regulations = Header(panel);
            Table_Regulations = panel.Add<Tag3Table>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height("10h"));
            var regulations = Table_Regulations.Source.Header;
            regulations.AddColumn<DriverRegulation>(r => r.Time, nameof(DriverRegulation.Time)).WithCaption(loc_Time);
            // Falls back to RegulationName when there is no catalog instance or it returns no
            // text.
            regulations.AddColumn<DriverRegulation>(r => RegulationCatalog.GetInstance()?.GetText(r) ?? r.RegulationName, nameof(DriverRegulation.RegulationName)).WithCaption(loc_Regulation).WithFillWidth();
            regulations.AddColumn<DriverRegulation>(r => r.RegulationScope, nameof(DriverRegulation.RegulationScope)).WithCaption(loc_Scope);
            // The column key is the literal "Inherited", since the value is computed rather than
            // read from a property.
            regulations.AddColumn<DriverRegulation>(r => RegulationsInherited.Contains(r), "Inherited").WithCaption(loc_Inherited);
            text_Events = Header(panel);
            Table_Events = panel.Add<Tag3Table>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height("10h"));
            var events = Table_Events.Source.Header;
            events.AddColumn<DriverCardEventItem>(e => e.TimeBegin, nameof(DriverCardEventItem.TimeBegin)).WithCaption(loc_Time);
            events.AddColumn<DriverCardEventItem>(e => e.EventType, nameof(DriverCardEventItem.EventType)).WithCaption(loc_Event).WithFillWidth();
            events.AddColumn<DriverCardEventItem>(e => e.TimeEnd, nameof(DriverCardEventItem.TimeEnd)).WithCaption(loc_End);
            events.AddColumn<DriverCardEventItem>(e => e.VehicleRegistrationIdentification, nameof(DriverCardEventItem.VehicleRegistrationIdentification)).WithCaption(loc_Vehicle);
            text_Evaluation = Header(panel);
            text_Saved = Header(panel);
        }

        /// <summary>
        /// Headers start empty; the layout_* methods write their text later.
        /// </summary>
        private static uiText Header(uiObject panel) => panel.Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height_Content().FontBold().Text(""));

        private void layout_Regulations() => text_Regulations.Setup.Text(loc_Regulations.GetText());

        private void layout_Events() => text_Events.Setup.Text(loc_Events.GetText());

        /// <summary>The tree shows the driver's node; it is selected when nothing was selected before.</summary>
        private void layout_Tree(DriverTreeNode node)
        {
            // Selecting only when nothing is selected keeps an earlier selection in place.
            if (SelectedNodeID == null) Tree_Driver.Tree.SelectNode(node.Node.Identity);
            Tree_Driver.Tree.Refresh();
        }

        /// <summary>The regulations the driver was evaluated by.</summary>
        private void layout_Evaluation()
        {
            // A missing evaluation gives an empty list, so the text ends after the colon. With
            // evaluations A and B it reads "<evaluation text>: A, B", each name a catalog caption
            // or else the regulation's Name.
            var names = CurrentDriver?.Evaluation?.RegulationEvaluations?.Select(e => RegulationCatalog.GetInstance()?.GetCaption(e.Regulation) ?? e.Regulation.Name) ?? [];
            text_Evaluation.Setup.Text(loc_Evaluation.GetText() + ": " + string.Join(", ", names));
        }

        /// <summary>The saved stamp, once the driver was saved.</summary>
        private void layout_ManageDriverFile() => text_Saved.Setup.Text(LastSavedStamp ? loc_Saved.GetText() : "");

        private void layout_Refresh()
        {
            // All four texts are rewritten before one layout pass is requested.
            layout_Regulations();
            layout_Events();
            layout_Evaluation();
            layout_ManageDriverFile();
            Invalidate_Layout();
        }

        /// <summary>Sets a message's state and comment; false when it failed (the error is shown).</summary>
        private async Task<bool> message_SetState(Message message, MessageState state, string comment)
        {
            // Returns false without showing anything when shared_Token() is null or no driver is
            // loaded.
            if (shared_Token() == null || CurrentDriver == null) return false;
            try
            {
                await shared_Token()!.MessageSetState(new API_MessageSetState_Request { Token = shared_TokenJWT(), DriverIdentity = CurrentDriver.Identity, MessageIdentities = [message.Identity], State = state, Comment = comment });
                // The local message is updated only after the request succeeds, so a failure
                // leaves its old state and comment.
                message.REF_Context.State = state;
                message.REF_Context.Comment = comment;
                return true;
            }
            catch (Exception ex)
            {
                await uiDialog_Error.Show(ex);
                return false;
            }
        }

        /// <summary>A table whose rows are loaded as a list.</summary>
        private sealed class Tag3Table : uiTable
        {
            /// <summary>
            /// Bound once in the constructor; Load replaces the shown rows.
            /// </summary>
            public readonly bbDataSource Source = new();

            public Tag3Table(string? classes = null, uiStyle? style = null) : base(classes, style) => SetDataSource(Source);

            public void Load<T>(List<T> rows) => Source.Load(rows.Cast<object>());
        }

        /// <summary>The driver's tree: the driver, under it the regulations it was evaluated by.</summary>
        private sealed class DriverTree
        {
            public readonly uiTree Tree;

            public DriverTree(uiTree tree) => Tree = tree;

            /// <summary>
            /// Nodes is simply the tree's Root.
            /// </summary>
            public uiTreeNode Nodes => Tree.Root;

            public DriverTreeNode LoadDriver(Driver driver)
            {
                // The driver node's identity is "driver:" plus its identity, and each regulation
                // child's is "regulation:" plus the regulation name, so the two kinds never share
                // an identity. Nodes are added under Root without removing existing ones.
                var node = Tree.Root.AddNode("driver:" + driver.Identity, driver.Identity, driver);
                foreach (DriverRegulationEvaluation evaluation in driver.Evaluation?.RegulationEvaluations ?? [])
                    node.AddNode("regulation:" + evaluation.Regulation.Name, RegulationCatalog.GetInstance()?.GetCaption(evaluation.Regulation) ?? evaluation.Regulation.Name, evaluation);
                Tree.Refresh();
                return new DriverTreeNode(Tree, node);
            }
        }

        /// <summary>
        /// Pairs a node with its tree so that lookups and expansion go through the tree.
        /// </summary>
        private sealed class DriverTreeNode
        {
            private readonly uiTree tree;

            public DriverTreeNode(uiTree tree, uiTreeNode node)
            {
                this.tree = tree;
                Node = node;
            }

            public uiTreeNode Node { get; }

            /// <summary>
            /// A miss gives null instead of a wrapper.
            /// </summary>
            public DriverTreeNode? FindByID(string identity) => tree.FindNode(identity) is uiTreeNode n ? new DriverTreeNode(tree, n) : null;

            /// <summary>Expands the nodes above this one, so it shows.</summary>
            public void ExpandPath() => tree.ExpandTo(Node.Identity);
        }
    }
}
