/*
 * Presents a popup that shows a supplied city title and ends with a ToNextCityPopupResult. The
 * constructor resolves the title placeholder and the "popup" state holder, and binds both buttons
 * to HandleCloseButton with their results. Callers place the title with AddCityTitle and can play
 * the hide animation through HideAsync.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Inventory.CityTitle.Views;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup.Views
{
    public class StarsToNextCityPopup : Popup<ToNextCityPopupResult>, IStarsToNextCityPopup
    {
        private readonly ContainerNode _logo_ph;
        private readonly IControlComponentHolder _popup;

        public StarsToNextCityPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Nodes are looked up once here, so the scene must contain these ids before any method
            // runs.
            _logo_ph = rootNode.FindByIdAndVerify<ContainerNode>("city_logo_ph");
            _popup = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");

            var buttonClose = rootNode.FindByIdAndVerify<ButtonNode>("green_btn");
            // The green button is the only way to produce ToNextCity.
            HandleCloseButton(buttonClose, ToNextCityPopupResult.ToNextCity);

            // The X button yields Stay, the same result a back press gives.
            var buttonCloseX = rootNode.FindByIdAndVerify<ButtonNode>("btn_close");
            HandleCloseButton(buttonCloseX, ToNextCityPopupResult.Stay);
        }

        public void AddCityTitle(ICityTitleView cityNode)
        {
            // The title view is parented under the placeholder; the popup does not create it.
            _logo_ph.AddChild(cityNode);
        }

        public Task HideAsync()
        {
            // Only plays the "hide" state; it neither picks a result nor calls DoClose.
            return _popup.ToStateAsync("hide");
        }

        /// <summary>
        /// Back behaves like the X button: the popup closes with Stay and the back press is
        /// reported as handled.
        /// </summary>
        protected override CancelResult OnBackButton()
        {
            DoClose(ToNextCityPopupResult.Stay);
            return CancelResult.Cancelled;
        }
    }
}
