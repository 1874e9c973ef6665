/*
 * A popup bound to the refund scene resource that shows a refunded credit amount with a single
 * thanks button that closes it. InitializeComponents finds the scene nodes by id. The constructor
 * then makes the thanks button the close action, sets the title and hides the frame's close
 * button. WithAmount returns the popup itself so calls can be chained.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views;
using BB.Features.Views.Generic;
using BB.Controllers;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Refund
{
    [SceneResource("builtin/features/popups/shared/refund")]
    public class RefundPopup : PopupWithFrame<Unit>, IRefundPopup
    {
        public RefundPopup(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager, 
            IUiFactory uiFactory) : base(rootNode, contentManager, uiFactory)
        {
            // _thanks must already be found by InitializeComponents at this point; otherwise a
            // null button is passed.
            HandleCloseButton(_thanks);

            Title = "Credits Refunded";
            
            HideCloseButton();
        }

        public IRefundPopup WithAmount(long amount)
        {
            // Formats the amount through the ToCommaSeparatedString extension before showing it.
            _credits.SetText(amount.ToCommaSeparatedString());
            return this;
        }

        private void Thanks_Up()
        {
            // Sends up straight to the button's state machine; Thanks_Up_Async does the same
            // through SendEventAsync so a caller can await it.
            _thanks.StateMachine.SendEvent("up");
        }
        
        private Task Thanks_Up_Async()
        {
            return SendEventAsync(_thanks, "up");
        }
        
        protected override void InitializeComponents()
        {
            _thanks = _rootNode.FindById<ButtonNode>("thanks");
            _bottom = _rootNode.FindById<BitmapTextNode>("bottom");
            _line0 = _rootNode.FindById<BitmapTextNode>("line0");
            _line1 = _rootNode.FindById<BitmapTextNode>("line1");
            _top = _rootNode.FindById<BitmapTextNode>("top");
            _credits = _rootNode.FindById<BitmapTextNode>("credits");
            // The button title and click sound are searched under the thanks button, not the popup
            // root.
            _btn_title = _thanks.FindById<BitmapTextNode>("btn_title");
            _mc_sfxButtonSound = _thanks.FindById<SoundNode>("mc_sfxButtonSound");
            // Base initialization runs only after this popup's own nodes are found.
            base.InitializeComponents();
        }

        private ButtonNode _thanks;
        private BitmapTextNode _bottom;
        private BitmapTextNode _line0;
        private BitmapTextNode _line1;
        private BitmapTextNode _top;
        private BitmapTextNode _credits;
        private BitmapTextNode _btn_title;
        private SoundNode _mc_sfxButtonSound;
    }
}
