/*
 * A star burst view whose only behavior is switching its stars holder to the play state. The
 * animator places one copy at the popup's coin placeholder and another at the coins widget.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Ftue.PowerupStore
{
    internal class FtuePowerupsStarsView : UiControl, IFtuePowerupsStarsView
    {
        private readonly IControlComponentHolder _starsStates;

        public FtuePowerupsStarsView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _starsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("stars");
        }

        public Task PlayAsync() => _starsStates.ToStateAsync("play");
    }
}
