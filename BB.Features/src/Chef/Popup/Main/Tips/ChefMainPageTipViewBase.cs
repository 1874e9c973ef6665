/*
 * Common base for chef main-page tips. It maps ShowAsync, HideAsync and Animate onto states of the
 * "container" state holder and exposes a Clicked event that derived views raise through
 * OnTipClicked.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.Popup.Main.Tips
{
    internal class ChefMainPageTipViewBase : UiControl, IChefMainPageTipView
    {
        protected readonly IControlComponentHolder TipStates;
        
        /// <summary>
        /// Starts with an empty handler, so OnTipClicked can invoke it without a null check even
        /// when nobody subscribed.
        /// </summary>
        public event Action<IChefMainPageTipView> Clicked = delegate { };

        public ChefMainPageTipViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            TipStates = rootNode.FindById<IControlComponentHolder>("container");
        }
        
        public Task ShowAsync()
        {
            return TipStates.ToStateAsync("show");
        }

        /// <summary>
        /// By default this does nothing. ChefMainPageTipView overrides it to run its progress
        /// animation.
        /// </summary>
        public virtual void Animate()
        {
        }

        public Task HideAsync()
        {
            return TipStates.ToStateAsync("hide");
        }

        protected void OnTipClicked()
        {
            Clicked(this);
        }
    }
}
