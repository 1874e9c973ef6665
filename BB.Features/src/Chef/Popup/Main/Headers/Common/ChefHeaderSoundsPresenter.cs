/*
 * Builds the header sounds component from a factory once a view node is given, and forwards sound
 * requests to it.
 */
using System;
using BB.Features.Chef.Popup.Common.Presenters;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    internal class ChefHeaderSoundsPresenter : IChefHeaderSoundsPresenter
    {
        private readonly Func<ContainerNode, IChefHeaderSoundsComponent> _headerSoundsComponentFactory;
        private IChefHeaderSoundsComponent _headerSoundsComponent;

        public ChefHeaderSoundsPresenter(Func<ContainerNode, IChefHeaderSoundsComponent> headerSoundsComponentFactory)
        {
            _headerSoundsComponentFactory = headerSoundsComponentFactory;
        }

        public void SetupView(ContainerNode node)
        {
            // Must run before PlayProgressSound, which otherwise calls through a null field.
            // Calling it again replaces the component.
            _headerSoundsComponent = _headerSoundsComponentFactory(node);
        }

        public void PlayProgressSound()
        {
            _headerSoundsComponent.PlayProgressSound();
        }
    }
}
