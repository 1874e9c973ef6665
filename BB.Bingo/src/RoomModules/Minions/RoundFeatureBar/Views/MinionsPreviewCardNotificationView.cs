/*
 * Shows a notification on a preview card by switching the "indication_type" holder between two
 * states. ShowAsync goes to "icon" and returns the transition task so callers can await it. Hide
 * jumps straight to "empty" without waiting.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal class MinionsPreviewCardNotificationView : UiControl, IMinionsPreviewCardNotificationView
    {
        private readonly IControlComponentHolder _notificationStates;

        #region Implementation of IMinionsPreviewCardNotificationView

        public MinionsPreviewCardNotificationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _notificationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("indication_type");
        }

        public Task ShowAsync()
        {
            return _notificationStates.ToStateAsync("icon");
        }

        public void Hide()
        {
            _notificationStates.ToState("empty");
        }

        #endregion
    }
}
