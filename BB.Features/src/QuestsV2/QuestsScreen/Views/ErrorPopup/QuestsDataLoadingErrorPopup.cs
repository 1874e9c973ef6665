/*
 * Popup shown when quests data fails to load. It requires the "close_btn" node and closes with
 * Unit.Nothing, so dismissing it returns no meaningful result.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.QuestsV2.QuestsScreen.Views.ErrorPopup
{
    internal class QuestsDataLoadingErrorPopup : Popup<Unit>, IQuestsDataLoadingErrorPopup
    {
        public QuestsDataLoadingErrorPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var closeButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            HandleCloseButton(closeButton, Unit.Nothing);
        }
    }
}
