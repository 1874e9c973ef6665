/*
 * Hosts the daily bonus popup shell. A "window" state holder animates which content is shown: the
 * collect panel, the wheel, the paid wheel, or the wheel-to-paid-wheel transition. ContentHolder
 * exposes the "content_ph" container that other views are placed into. The close button cancels
 * the popup, and WithCloseButton and WithoutCloseButton switch its visibility together with
 * back-button handling.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Base;

namespace BB.Features.DailyBonus.Views
{
    public class DailyBonusPopupView : Popup<Monosyne.Unit>, IDailyBonusPopupView
    {
        #region Widgets
        
        private ButtonNode _closeButton;

        public ContainerNode ContentHolder { get; private set; }

        #endregion
        
        private const string ShowCollectState = "show_collect";
        private const string ShowWheelState = "show_wheel";
        private const string ShowPaidWheelState = "show_paid_wheel";
        private const string WheelToPaidWheelState = "wheel_to_paid_wheel";
        /// <summary>
        /// HideAsync plays hide_collect on the window. HiddenState and UpState are close button
        /// states, not window states.
        /// </summary>
        private const string HideState = "hide_collect";
        private const string HiddenState = "hidden";
        private const string UpState = "up";
 
        private IControlComponentHolder _window;
        
        public DailyBonusPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The close button is found in InitializeComponents, which must have run before this
            // subscription.
            _closeButton.Clicked += () => Cancel();
        }
        
        public Task ShowCollectAsync()
        {
            return _window.ToStateAsync(ShowCollectState); 
        }

        public Task ShowWheelAsync()
        {
            return _window.ToStateAsync(ShowWheelState); 
        }

        public Task ShowPaidWheelAsync()
        {
            return _window.ToStateAsync(ShowPaidWheelState); 
        }

        public Task WheelToPaidWheelTransitionAsync()
        {
            return _window.ToStateAsync(WheelToPaidWheelState);
        }

        public Task HideAsync()
        {
            return _window.ToStateAsync(HideState);
        }

        /// <summary>
        /// Hides the close button and stops back-button handling together, so neither route can
        /// dismiss the popup; WithCloseButton restores both.
        /// </summary>
        public void WithoutCloseButton()
        {
            _closeButton.ToState(HiddenState);
            IgnoreBackButton();
        }

        public void WithCloseButton()
        {
            _closeButton.ToState(UpState);
            HandleBackButton();
        }

        /// <summary>
        /// Each lookup throws ArgumentNullException with the missing id, so a layout without
        /// content_ph, window or close_btn fails here.
        /// </summary>
        protected override void InitializeComponents()
        {
            ContentHolder = _rootNode.FindById<ContainerNode>("content_ph");        
            if (ContentHolder == null)
                throw new ArgumentNullException("content_ph", "Element couldn't be found.");
      
            _window = _rootNode.FindById<IControlComponentHolder>("window"); 
      
            if (_window == null)
            	throw new ArgumentNullException("window", "Element couldn't be found.");
      
            _closeButton = _rootNode.FindById<ButtonNode>("close_btn");
      
            if (_closeButton == null)
            	throw new ArgumentNullException("close_btn", "Element couldn't be found.");
 
            base.InitializeComponents();
        }
    }
}
