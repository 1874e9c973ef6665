/*
 * Drives the notification node's "arrow_icon" state holder, which the constructor looks up once.
 * ShowAsync and HideAsync move it to the "show" or "hide" state and return that transition's task,
 * so callers can await the animation before acting again.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal class MinionsNotificationView : UiControl, IMinionsNotificationView
    {
        private readonly IControlComponentHolder _notificationStates;
        
        public MinionsNotificationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _notificationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("arrow_icon");
        }
        #region Input
        public Task ShowAsync()
        {
            return _notificationStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _notificationStates.ToStateAsync("hide");
        }
        #endregion
    }
}
