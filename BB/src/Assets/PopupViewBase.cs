/*
 * Adds parameterless Shown and Hidden events to Popup, raised in the Showed and Hid steps before
 * the base hooks run.
 */
using System;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Assets
{
    public class PopupViewBase<T> : Popup<T>, IPopupViewBase
    {
        /// <summary>
        /// Both events start with empty handlers, so they can be raised without a null check.
        /// </summary>
        public event Action Shown = () => { };

        public event Action Hidden = () => { };

        protected PopupViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
        }

        protected override void OnShowed()
        {
            Shown();
            base.OnShowed();
        }

        protected override void OnHid()
        {
            Hidden();
            base.OnHid();
        }
    }
}
