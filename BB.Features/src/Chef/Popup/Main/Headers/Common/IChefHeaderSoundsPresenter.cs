/*
 * Declares a ContainerNode view presenter that exposes the same progress-sound call as the sounds
 * component.
 */
using BB.Features.Chef.Popup.Common.Presenters;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    internal interface IChefHeaderSoundsPresenter : IChefViewPresenter<ContainerNode>
    {
        void PlayProgressSound();
    }
}
