/*
 * Blocks back or escape navigation for as long as a lock is held. An interceptor action is
 * registered on the navigation stack, and it is unregistered when the returned handle is disposed.
 */
using System;
using BB.Controllers;
using BB.Features.Utils;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Infrastructure {
    internal class ChefBackButtonLocker: IChefBackButtonLocker {
        private readonly NavigationStack _navigationStack;
        private readonly ActionCancellable _escapeButtonInterceptor;

        public ChefBackButtonLocker(NavigationStack navigationStack) {
            _navigationStack = navigationStack;
            // The interceptor's callback always returns Cancelled, and one instance is reused for
            // every lock.
            _escapeButtonInterceptor = new ActionCancellable(() => CancelResult.Cancelled) { NavigationTag = "ChefBackButtonLocker"};
        }

        /// <summary>
        /// Every call registers the same interceptor instance.
        /// </summary>
        public IDisposable Lock() {
            _navigationStack.Register(_escapeButtonInterceptor);
            return new DisposableSource(() => { _navigationStack.Unregister(_escapeButtonInterceptor); });
        }
    }
}
