/*
 * A paytable popup whose close and paylines buttons are found by id in its node tree. Close ends
 * the popup with Close, and paylines ends it with ToPaylines for the caller to act on. The back
 * button also closes with Close, and disposal unhooks both click handlers.
 */
using BB.Assets;
using BB.Controllers;
using BB.Slots.Common.Ui.Popups.Base;
using BB.Slots.Common.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Popups
{
    [SlotResource(SlotPackages.Popups, "paytable.object")]
    public class PaytableV1Popup : Popup<PaytablePopupResult>, IPaytableV1Popup
    {
        private readonly ButtonNode _closeButton;
        private readonly ButtonNode _paylinesButton;

        public PaytableV1Popup(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
            // Both lookups are used without null checks, so the resource must contain both
            // buttons.
            _closeButton = root.FindById<ButtonNode>("btn_close");
            _paylinesButton = root.FindById<ButtonNode>("btn_paylines");

            _closeButton.Clicked += ClosePopup;
            _paylinesButton.Clicked += OpenPaylinesPopup;
        }

        private void ClosePopup()
        {
            DoClose(PaytablePopupResult.Close);
        }

        private void OpenPaylinesPopup()
        {
            DoClose(PaytablePopupResult.ToPaylines);
        }

        /// <summary>
        /// Closes like the close button and reports the back press as Processed.
        /// </summary>
        protected override CancelResult OnBackButton()
        {
            DoClose(PaytablePopupResult.Close);
            return CancelResult.Processed;
        }

        /// <summary>
        /// Removes the handlers added in the constructor so the buttons stop calling into a
        /// disposed popup.
        /// </summary>
        protected override void OnDispose()
        {
            _closeButton.Clicked -= ClosePopup;
            _paylinesButton.Clicked -= OpenPaylinesPopup;
        }
    }
}
