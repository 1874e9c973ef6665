/*
 * Writes the coins count from the session's user inventory into the widget; each call reads the
 * current value again.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Features.Communication;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class CoinsBalanceWidgetConfigurator : ICoinsBalanceWidgetConfigurator
    {
        private readonly GameSession _gameSession;

        public CoinsBalanceWidgetConfigurator(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Configure(ICoinsBalanceWidgetComponent component)
        {
            component.SetBalance(_gameSession.UserInventory.Coins);
        }
    }
}
