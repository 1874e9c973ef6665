/*
 * Composition module for quest lobby notifications; its Load adds no registrations.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.QuestsV2.LobbyNotification.Composition
{
    internal class QuestsLobbyNotificationModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
        }
    }
}
