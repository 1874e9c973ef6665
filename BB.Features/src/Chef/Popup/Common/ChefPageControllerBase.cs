/*
 * Base for chef page controllers that ties a page's back action to the shared NavigationStack. It
 * registers that action on start, unless this is the popup's first navigation, and unregisters it
 * on stop.
 */
using BB.Controllers;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.Infrastructure;
using Core.Utils;
using Ioc;

namespace BB.Features.Chef.Popup.Common
{
    internal abstract class ChefPageControllerBase : ControllerBase
    {
        private readonly NavigationStack _navigationStack;
        private readonly IChefNavigationHolder _navigationHolder;
        private ICancallable _backAction;

        public abstract IChefPage Page { get; }

        protected abstract void GetBack();

        protected ChefPageControllerBase(NavigationStack navigationStack, IChefNavigationHolder navigationHolder)
        {
            _navigationStack = navigationStack;
            _navigationHolder = navigationHolder;
        }

        protected override void OnStart()
        {
            // On the first navigation no back action is added at start; one is registered later,
            // when a RegisterBackButtonActionEvent arrives.
            if (!_navigationHolder.IsFirstNavigation)
                RegisterBackAction();
        }

        protected override void OnStop()
        {
            _navigationStack.Unregister(_backAction);
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is RegisterBackButtonActionEvent)
                RegisterBackAction();

            return base.HandleEvent(e);
        }

        protected virtual void RegisterBackAction()
        {
            // Each registration replaces _backAction, so OnStop unregisters only the action
            // registered last.
            _backAction = new ActionCancellable(() =>
            {
                GetBack();
                return CancelResult.True;
            }, "");
            _navigationStack.Register(_backAction);
        }
    }
}
