/*
 * Presents the second version of the purchase button. It resolves the button scene's nodes and
 * forwards the purchase button's click to its own Clicked event. Unlike the first version, it
 * takes no tier factory and adds no icon to the status placeholder.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Slots.Features.BigWinWheels.Views
{
    [SceneResource("external/features/slots/win_wheels", "purchase_button_v2.object")]
    public class BigWinWheelsV2PurchaseButtonView : UiControl, IBigWinWheelsPurchaseButtonView
    {
        private ControlNode _purchaseProduct_product1;
        private ControlNode _mc_content;
        private ButtonNode _button_purchase;
        private ControlNode _imageLoader_StatusIcon;
        private ControlNode _trsTextField_statusPoints;
        private ControlNode _dynamicText_spinAgain;
        private ControlNode _dynamicText_originalAmount;
        private BitmapTextNode _tf_cta;
        private ControlNode _mc_placeholder;
        private BitmapTextNode _trsTextField_statusPoints_tf_text;
        private BitmapTextNode _dynamicText_spinAgain_tf_text;
        private BitmapTextNode _dynamicText_originalAmount_tf_text;

        /// <summary>
        /// The empty default handler lets the forwarding lambda raise the event without a null
        /// check when nothing has subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public BigWinWheelsV2PurchaseButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Relies on InitializeComponents having set _button_purchase before the constructor
            // body runs. Each click of that button raises Clicked once.
            _button_purchase.Clicked += () => Clicked();
        }

        #region State Machine: button_purchase

        #region Up

        private void Button_purchase_Up()
        {
            _button_purchase.StateMachine.SendEvent("up");
        }

        private Task Button_purchase_Up_Async()
        {
            return SendEventAsync(_button_purchase, "up");
        }

        #endregion

        #endregion

        /// <summary>
        /// The order follows the hierarchy, with each node searched inside a parent already found.
        /// The call-to-action label lives under the purchase button, while the status, spin-again
        /// and original-amount text sit under mc_content. The "tf_text" id repeats three times, so
        /// each one is looked up inside its own parent.
        /// </summary>
        protected override void InitializeComponents()
        {
            _purchaseProduct_product1 = _rootNode.FindById<ControlNode>("purchaseProduct_product1");
            _mc_content = _purchaseProduct_product1.FindById<ControlNode>("mc_content");
            _button_purchase = _mc_content.FindById<ButtonNode>("button_purchase");
            _imageLoader_StatusIcon = _mc_content.FindById<ControlNode>("imageLoader_StatusIcon");
            _trsTextField_statusPoints = _mc_content.FindById<ControlNode>("trsTextField_statusPoints");
            _dynamicText_spinAgain = _mc_content.FindById<ControlNode>("dynamicText_spinAgain");
            _dynamicText_originalAmount = _mc_content.FindById<ControlNode>("dynamicText_originalAmount");
            _tf_cta = _button_purchase.FindById<BitmapTextNode>("tf_cta");
            _mc_placeholder = _imageLoader_StatusIcon.FindById<ControlNode>("mc_placeholder");
            _trsTextField_statusPoints_tf_text = _trsTextField_statusPoints.FindById<BitmapTextNode>("tf_text");
            _dynamicText_spinAgain_tf_text = _dynamicText_spinAgain.FindById<BitmapTextNode>("tf_text");
            _dynamicText_originalAmount_tf_text = _dynamicText_originalAmount.FindById<BitmapTextNode>("tf_text");
           
            base.InitializeComponents();
        }
    }
}
