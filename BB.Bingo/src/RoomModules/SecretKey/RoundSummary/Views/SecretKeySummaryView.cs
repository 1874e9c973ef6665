/*
 * The secret key panel of the round summary. It finds the "item" button and treats the root node
 * as a control. It provides an action that switches to the static look, an immediate switch of the
 * item to its pick state, and two ways to add views: animated views go under the item button, and
 * other views go into the first "internal_ph" container.
 */
using System.Diagnostics.CodeAnalysis;
using Monosyne;
using Monosyne.Actions;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary.Views
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    internal class SecretKeySummaryView : RoundSummaryPartialViewBase, ISecretKeySummaryView
    {
        private const string ItemId = "item";
        
        private const string StaticState = "static";

        private const string ItemUpState = "up";

        private const string ItemPickState = "pick";

        private const string InternalPlaceholderId = "internal_ph";

        private readonly ButtonNode _itemNode;

        private readonly ControlNode _rootControlNode;

        public SecretKeySummaryView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode,
                contentManager)
        {
            _itemNode = rootNode.FindById<ButtonNode>(ItemId);
            // ToStatic works only when the root is a ControlNode; for any other node type this
            // field is null.
            _rootControlNode = rootNode as ControlNode;
        }

        public void AddAnimatedView(ISecretKeySummaryAnimView view)
        {
            _itemNode.AddChild(view);
        }

        public AbstractAction ToStatic()
        {
            // Two instant steps wrapped as actions so callers can sequence them: the root switches
            // to static first, then the item switches to up.
            return new Sequence(
                    new FuncIntervalAction(() =>
                    {
                        _rootControlNode.ToState(StaticState);
                    }, true),
                    new FuncIntervalAction(() =>
                    {
                        _itemNode.ToState(ItemUpState);
                    }, true)
            );
        }

        /// <summary>
        /// Unlike ToStatic, this switches state immediately instead of returning an action.
        /// </summary>
        public void Pick()
        {
            _itemNode.ToState(ItemPickState);
        }

        public void AddInternalView(IContentView view)
        {
            // The lookup result is indexed at zero, so at least one matching placeholder must
            // exist, and only the first one receives the view.
            var internalPh = _rootNode.FindByTypeAndId<ContainerNode>(InternalPlaceholderId);
            internalPh[0].AddChild(view);
        }
    }
}
