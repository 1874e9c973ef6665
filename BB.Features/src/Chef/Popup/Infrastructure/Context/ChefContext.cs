/*
 * Tracks one page load: whether the page view and extra resources arrived, the built controller,
 * page and parameters, and disposes the controller when the context is disposed.
 */
using System;
using BB.MonosyneExt;

namespace BB.Features.Chef.Popup.Infrastructure.Context
{
    internal class ChefContext : IDisposable
    {
        public bool AreAdditionalResourcesDownloaded;
        public bool IsPageViewDownloaded;
        public Popup.Common.ChefPageControllerBase PageController;
        public Popup.Common.ChefPage Page;
        public Popup.Common.ChefPageParametersBase PageParameters;

        /// <summary>
        /// Both download flags must be set, so either one being false keeps CanBeUsed false.
        /// </summary>
        public bool AreResourcesReady => IsPageViewDownloaded && AreAdditionalResourcesDownloaded;

        public bool IsPageParametersCreated => PageParameters != null;

        public virtual bool CanBeUsed => AreResourcesReady && PageController != null;

        public virtual void Dispose() => PageController.DisposeIfNotNull();
    }
}
