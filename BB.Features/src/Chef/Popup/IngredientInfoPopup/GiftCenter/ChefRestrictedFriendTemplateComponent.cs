/*
 * Puts a lock icon into a restricted friend entry in the gift center. The constructor loads a
 * remote resource view from a session-specific path, finds its lock control, places the view in
 * the template's icon placeholder and hands itself to the root for ownership. Show and hide switch
 * the lock control's state, and Dispose takes the view out of the placeholder.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.GiftCenter.Views;
using BB.Features.Resources.Remote;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.GiftCenter {
    internal class ChefRestrictedFriendTemplateComponent : IRestrictedGiftFriendTemplateComponent {
        private readonly RemoteResourceContentView _iconView;
        private readonly ContainerNode _iconPlaceholder;
        private readonly IControlComponentHolder _iconControl;

        public ChefRestrictedFriendTemplateComponent(ContainerNode root, IUiFactory uiFactory, IChefResourcesPathResolver pathResolver, ChefSession session) {
            var iconPath = pathResolver.GetGiftCenterRestrictedIconPath(session.Id);
            _iconView = uiFactory.Create<RemoteResourceContentView>(iconPath, true);
            // The lock control is looked up inside the loaded icon content, not in the template
            // root.
            _iconControl = _iconView.Content.FindById<IControlComponentHolder>("lock");
            _iconPlaceholder = root.FindById<ContainerNode>("icon_ph");
            _iconPlaceholder.AddChild(_iconView);
            root.AddOwnership(this);
        }

        public void ShowRestrictedStatus() {
            _iconControl.ToState("show");
        }

        public void HideRestrictedStatus() {
            _iconControl.ToState("hide");
        }

        public void Dispose() {
            _iconPlaceholder.RemoveChild(_iconView);
        }
    }
}
