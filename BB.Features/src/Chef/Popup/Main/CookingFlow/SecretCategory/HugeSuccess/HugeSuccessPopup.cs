/*
 * Shows the huge success popup. Its button closes it and, when the keyboard settings allow, also
 * answers the Enter key. HideAsync plays the hide_anim state, which the opening command uses as
 * the popup's hiding animation.
 */
using BB.Assets;
using BB.Features.Chef.Infrastructure;
using BB.Features.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.HugeSuccess
{
    internal class HugeSuccessPopup : Popup<Monosyne.Unit>, IHugeSuccessPopup
    {
        private readonly IControlComponentHolder _statesHolder;

        public HugeSuccessPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _statesHolder = rootNode.FindById<IControlComponentHolder>("popup");

            AbstractButtonNode button = rootNode.FindById<AbstractButtonNode>("button");

            HandleCloseButton(button);
            button.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public System.Threading.Tasks.Task HideAsync()
        {
            return _statesHolder.ToStateAsync("hide_anim");
        }
    }
}
