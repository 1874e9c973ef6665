/*
 * Powerup tab tutorial popup that yields a Unit result and also implements ICancallable. It raises
 * CollectButtonClicked and exposes a container node for the coins.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Ftue.PowerupStore {
    public interface IFtuePowerupsTabTutorialPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable {
        event Action CollectButtonClicked;
        ContainerNode CoinsPlaceholder { get; }
        Task HideAsync();
        void PlayClickSound();
    }
}
