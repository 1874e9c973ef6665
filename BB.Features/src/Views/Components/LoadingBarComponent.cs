/*
 * Shows and hides a loading bar by switching the states of its root node, which the constructor
 * casts to IControlComponentHolder. ShowLoadingComponent shows the bar and returns a disposable
 * that hides it again.
 */
namespace BB.Features.Views.Components
{
    using System;
    using System.Linq;
    using BB.MonosyneExt.Utils;
    using Core.Utils;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    internal class LoadingBarComponent : ILoadingBarComponent
    {
        private readonly IControlComponentHolder _rootControl;

        public LoadingBarComponent(ContainerNode rootNode)
        {
            _rootControl = (IControlComponentHolder)rootNode;
        }

        public void Show()
        {
            _rootControl.ToState("show");
        }

        public void Hide()
        {
            // When a state with id "default" is active, Hide does nothing, so the "hide" state is
            // not entered from the default state.
            if (_rootControl.StateMachine.GetActiveStates().Any(s => s.Id == "default"))
            {
                return;
            }
            
            _rootControl.ToState("hide");
        }

        public IDisposable ShowLoadingComponent()
        {
            Show();

            // Disposing the returned object calls Hide, with the same "default" check.
            return new Disposable(Hide);
        }
    }
}
