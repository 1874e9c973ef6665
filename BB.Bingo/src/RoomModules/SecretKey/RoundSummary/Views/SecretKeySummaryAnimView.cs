/*
 * Wraps the animated item in the round summary. It finds the "item_anim" control once, and ToPick
 * returns a new action on each call that switches that control to "pick" and waits for the change.
 */
using System.Diagnostics.CodeAnalysis;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary.Views
{
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    internal class SecretKeySummaryAnimView : UiControl, ISecretKeySummaryAnimView
    {
        private const string ControlId = "item_anim";
        
        private const string PickState = "pick";

        private readonly IControlComponentHolder _controlHolder;

        public SecretKeySummaryAnimView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode,
                contentManager)
        {
            _controlHolder = rootNode.FindById<ControlNode>(ControlId);
        }

        public AbstractAction ToPick()
        {
            return _controlHolder.ChangeStateAndWait(PickState);
        }
    }
}
