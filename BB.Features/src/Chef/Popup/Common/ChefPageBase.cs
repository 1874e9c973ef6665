/*
 * Base for chef popup pages that adds turning event blocking on and off for the page's Content.
 */
using Monosyne.Scene.V3;
using ContentSystem.Scenes;
using System;
using BB.Assets;
using Core.Utils;
using Monosyne.Content;

namespace BB.Features.Chef.Popup.Common
{
    internal abstract class ChefPageBase : UiControl, IChefPage
    {
        protected ChefPageBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public void BlockEvents(bool value)
        {
            Content.BlockEvents = value;
        }

        /// <summary>
        /// Scoped form that blocks now and unblocks on Dispose; scopes don't stack, so the first
        /// disposal unblocks even if another scope is still open.
        /// </summary>
        public IDisposable BlockEvents()
        {
            Content.BlockEvents = true;
            return new Disposable(() => Content.BlockEvents = false);
        }
    }
}
