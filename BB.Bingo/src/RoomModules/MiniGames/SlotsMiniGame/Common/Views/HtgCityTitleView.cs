/*
 * Hosts a city title view inside this control's "title_ph" placeholder and plays the control's
 * title animation. The main view puts it into the room header during the big-win sequence and
 * awaits AnimateAsync before removing it again.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Inventory.CityTitle.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    internal class HtgCityTitleView : UiControl, IHtgCityTitleView
    {
        private readonly ContainerNode _headerPh;

        public HtgCityTitleView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _headerPh = _rootNode.FindById<ContainerNode>("title_ph");
        }

        public Task AnimateAsync()
        {
            // The animation holder is looked up under Content on every call; the returned task
            // completes when the "animation" state finishes.
            var titleAnim = Content.FindById<Monosyne.Scene.Components.IControlComponentHolder>("title_anim");

            return titleAnim.ToStateAsync("animation");
        }

        public void AddView(ICityTitleView view)
        {
            // Copies the added view's bounds before parenting it, so this control takes the size
            // of the title it carries.
            Content.BoundingRect = view.Content.BoundingRect;

            _headerPh.AddChild(view);
        }
    }
}
