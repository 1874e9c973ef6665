/*
 * Sets a power-ups balance component's value to the session's total power-ups count. Configure
 * keeps no state beyond the session, so calling it again just refreshes the shown balance.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Features.Communication;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class PowerUpsBalanceWidgetConfigurator : IPowerUpsBalanceWidgetConfigurator
    {
        private readonly GameSession _gameSession;

        public PowerUpsBalanceWidgetConfigurator(GameSession gameSession)
        {
            _gameSession = gameSession;
        }

        public void Configure(IPowerUpsBalanceWidgetComponent component)
        {
            component.SetBalance(_gameSession.GameInfo.TotalPowerUps);
        }
    }
}
