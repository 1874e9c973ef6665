/*
 * Popup announcing a new personal progressive level. The continue button closes it, and SetLevel
 * switches its content to that level's state.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Utils;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Composites;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Views
{
    [SlotResource(SlotPackages.Popups, "upgrade.object")]
    internal class ProgressiveLevelUpdatedPopup : Popup<Unit>, IProgressiveLevelUpdatedPopup
    {
        public ProgressiveLevelUpdatedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var btnContinue = rootNode.FindById<ButtonNode>("btn_continue");
            HandleCloseButton(btnContinue);
        }

        /// <summary>
        /// Uses the same level event name as the progressive views, so the popup matches their
        /// per-level states.
        /// </summary>
        public void SetLevel(int level)
        {
            (Content as IControlComponentHolder).ToStateSafe(CommonEventNames.GetProgressiveLevelEvent(level));
        }
    }
}
