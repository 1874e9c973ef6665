/*
 * Loading screen view bound to the loading.object scene resource. Clicks on the support button are
 * forwarded as SupportClicked, and ShowSupportButton reveals the support container by sending its
 * state machine the "shown" event.
 */
using System;
using Monosyne.Core.Base;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;
using Monosyne.Content;//UI_context
using BB.Assets;

namespace BB.App.Loading
{
    [SceneResource("builtin/init", "loading.object")]
    public partial class LoadingView : UiControl, ILoadingView
    {
        private ControlNode _support_container;
        private ButtonNode _support_button;

        /// <summary>
        /// Starts with a no-op handler, so the button lambda can raise it without a null check.
        /// </summary>
        public event Action SupportClicked = () => { };

        public LoadingView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _support_button.Clicked += () => SupportClicked();
        }

        public ContainerNode ProgressBarContainer => Content;

        public void ShowSupportButton()
        {
            Support_container_Shown();
        }
    }
}
