/*
 * Creates the city title view for the session's current city through the UI factory. The path is
 * built on each call, so city id 7 gives dynamic/bingo/city_7/title/title.object.
 */
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Features.Inventory.CityTitle.Views;

namespace BB.Bingo.Room.Modules.Features.CityTitle
{
    internal class CityTitleViewFactory : ICityTitleViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IBingoSession _bingoSession;

        public CityTitleViewFactory(IUiFactory uiFactory, IBingoSession bingoSession)
        {
            _uiFactory = uiFactory;
            _bingoSession = bingoSession;
        }
        
        public ICityTitleView Create()
        {
            var path = string.Format("dynamic/bingo/city_{0}/title/title.object", _bingoSession.City.Id);

            return _uiFactory.Create<ICityTitleView>(path, true);
        }
    }
}
