/*
 * Preloader screen for a slot. It stretches its background to fill the screen, reports loading
 * progress by writing the given value straight into the progress bar, and raises CancelLoading
 * when the back button is clicked. At construction, padding is cleared on screen alignment nodes
 * whose id contains hero.
 */
using ContentSystem.Scenes;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System.Linq;
using System;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views
{
    [SlotResource(SlotPackages.Preloader, "scene.object")]
    public class SlotPreloaderView : SlotViewBase, ISlotPreloaderView
    {
        /// <summary>
        /// The no-op initial handler keeps the button click from throwing when nobody has
        /// subscribed.
        /// </summary>
        public event Action CancelLoading = () => { };

        private readonly ProgressBarNode _progress;

        public SlotPreloaderView(ContainerNode root, IHierarchicContentManager contentManager) 
            : base(root, contentManager)
        {
            root.FindById<SpriteNode>("background").WrapToFillScreen();
            _progress = root.FindById<ProgressBarNode>("progress");

            root.FindById<ButtonNode>("back_button").Clicked += () =>
            {
                CancelLoading();
            };

            TryRemovePadding();
        }

        public void Report(float value)
        {
            _progress.Numeric.Value = value;
        }

        private void TryRemovePadding()
        {
            // Nodes with a null or empty id are skipped before the substring test; each match gets
            // zero padding and also ignores the default padding.
            var paddingSafeAreas = _rootNode.FindByType<ScreenAlignmentNode>()
                .Where(n => !string.IsNullOrEmpty(n.Id) && n.Id.Contains("hero"));

            foreach (var safeArea in paddingSafeAreas)
            {
                safeArea.Padding = Rectangle.Empty;
                safeArea.IgnoreDefaultPadding = true;
            }
        }
    }
}
