/*
 * Presents the first version of the purchase button for a big win wheel spin. It resolves the
 * button scene's nested nodes and forwards the buy button's click to its own Clicked event. It
 * also places a tier icon from the reward tier factory into the status icon placeholder, scaled to
 * fit it.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.OneReward;
using BB.Features.OneReward.Views;
using Monosyne.Content;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Slots.Features.BigWinWheels.Views
{
    [SceneResource("external/features/slots/win_wheels", "purchase_button_v1.object")]
    public class BigWinWheelsV1PurchaseButtonView : UiControl, IBigWinWheelsPurchaseButtonView
    {
        private ControlNode _purchaseProduct_bigWinWheelSpin;
        private ControlNode _mc_content;
        private ButtonNode _button_buy;
        private ControlNode _imageLoader_StatusIcon;
        private ControlNode _trsTextField_statusPoints;
        private ControlNode _dynamicText_spinAgain;
        private ControlNode _dynamicText_originalCost;
        private ContainerNode _dynamicText_firstTimeSpecial;
        private BitmapTextNode _tf_cta;
        private ControlNode _mc_placeholder;
        private BitmapTextNode _trsTextField_statusPoints_tf_text;
        private BitmapTextNode _dynamicText_spinAgain_tf_text;
        private BitmapTextNode _dynamicText_originalCost_tf_text;

        /// <summary>
        /// Starts with an empty handler so raising the event never needs a null check, even when
        /// nothing has subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public BigWinWheelsV1PurchaseButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager, IOneRewardTierViewFactory tierViewFactory) : base(rootNode, contentManager)
        {
            // Uses _button_buy and _mc_placeholder, which InitializeComponents must already have
            // resolved when the constructor body runs.
            _button_buy.Clicked += () => Clicked();

            var iconView = tierViewFactory.CreateIconView();
            _mc_placeholder.AddChild(iconView);
            // Fit-to-screen scaling sizes the icon to the placeholder's bounds, whatever size the
            // factory created it at.
            iconView.Scale(_mc_placeholder, Monosyne.Renderers.StretchMode.FitToScreen);
        }

        #region State Machine: button_buy

        #region Up

        private void Button_buy_Up()
        {
            _button_buy.StateMachine.SendEvent("up");
        }

        private Task Button_buy_Up_Async()
        {
            return SendEventAsync(_button_buy, "up");
        }

        #endregion

        #endregion

        /// <summary>
        /// Lookups follow the scene hierarchy. Most text and icon nodes sit under mc_content, the
        /// special-offer text and call-to-action label sit under the buy button, and the
        /// placeholder sits under the status icon loader. Each "tf_text" label is searched inside
        /// its own parent, since the same id appears under three nodes.
        /// </summary>
        protected override void InitializeComponents()
        {
            _purchaseProduct_bigWinWheelSpin = _rootNode.FindById<ControlNode>("purchaseProduct_bigWinWheelSpin");
            _mc_content = _purchaseProduct_bigWinWheelSpin.FindById<ControlNode>("mc_content");
            _button_buy = _mc_content.FindById<ButtonNode>("button_buy");
            _imageLoader_StatusIcon = _mc_content.FindById<ControlNode>("imageLoader_StatusIcon");
            _trsTextField_statusPoints = _mc_content.FindById<ControlNode>("trsTextField_statusPoints");
            _dynamicText_spinAgain = _mc_content.FindById<ControlNode>("dynamicText_spinAgain");
            _dynamicText_originalCost = _mc_content.FindById<ControlNode>("dynamicText_originalCost");
            _dynamicText_firstTimeSpecial = _button_buy.FindById<ContainerNode>("dynamicText_firstTimeSpecial");
            _tf_cta = _button_buy.FindById<BitmapTextNode>("tf_cta");
            _mc_placeholder = _imageLoader_StatusIcon.FindById<ControlNode>("mc_placeholder");
            _trsTextField_statusPoints_tf_text = _trsTextField_statusPoints.FindById<BitmapTextNode>("tf_text");
            _dynamicText_spinAgain_tf_text = _dynamicText_spinAgain.FindById<BitmapTextNode>("tf_text");
            _dynamicText_originalCost_tf_text = _dynamicText_originalCost.FindById<BitmapTextNode>("tf_text");

            base.InitializeComponents();
        }
    }
}
