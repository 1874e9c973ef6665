/*
 * A page-indicator checkbox for the featured menu: it remembers the Page it stands for, re-raises
 * a click on its button as Clicked with that page, and shows itself as active or inactive by
 * sending "show" or "up" to the button's state machine. The button and its sound node are looked
 * up in InitializeComponents.
 */
using System;
using BB.Assets;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Utils;
using Monosyne.Scene;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.FeaturedDocks.Views
{
    [SceneResource("builtin/hud/featured_menu", "checkboxes.object")]
    public class PageIndicatorView : UiControl, IPageIndicatorView
    {
        private Page _page;
        private ButtonNode _checkbox_cont;
        private SoundNode _mc_sfxButtonSound;

        /// <summary>
        /// Starting with an empty delegate means Clicked can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<Page> Clicked = delegate {};

        public PageIndicatorView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // _checkbox_cont is assigned only in InitializeComponents, so this subscription
            // requires that override to have run before the constructor body. The lambda reads
            // _page at click time, so a later SetPage is picked up, and a click before any SetPage
            // raises null.
            _checkbox_cont.Clicked += () => Clicked(_page);
        }

        public bool Active { set
        {
            if (value)
            {
                Checkbox_cont_Show();
            }
            else
            {
                Checkbox_cont_Up();
            }
        } }

        public void SetPage(Page page)
        {
            _page = page;
        }

        #region Automatically generated node callers
        private void Checkbox_cont_Up()
        {
            _checkbox_cont.StateMachine.SendEvent("up");
        }
        private System.Threading.Tasks.Task Checkbox_cont_Up_Async()
        {
            return SendEventAsync(_checkbox_cont, "up");
        }
        private void Checkbox_cont_Show()
        {
            _checkbox_cont.StateMachine.SendEvent("show");
        }
        private System.Threading.Tasks.Task Checkbox_cont_Show_Async()
        {
            return SendEventAsync(_checkbox_cont, "show");
        }
        #endregion Automatically generated node callers



        #region Automatically generated node initializers
        protected override void InitializeComponents()
        {
            _checkbox_cont = _rootNode.FindById<ButtonNode>("checkbox_cont");
            _mc_sfxButtonSound = _checkbox_cont.FindById<SoundNode>("mc_sfxButtonSound");
            base.InitializeComponents();
        }
        #endregion Automatically generated node initializers
    }
}
