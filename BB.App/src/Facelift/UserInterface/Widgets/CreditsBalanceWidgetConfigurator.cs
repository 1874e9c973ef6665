/*
 * Writes the credits count from the session's user inventory into the widget; each call reads the
 * current value again.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Features.Communication;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class CreditsBalanceWidgetConfigurator : ICreditsBalanceWidgetConfigurator
    {
        private readonly GameSession _gameSession;

        public CreditsBalanceWidgetConfigurator(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Configure(ICreditsBalanceWidgetComponent component)
        {
            component.SetBalance(_gameSession.UserInventory.Credits);
        }
    }
}
