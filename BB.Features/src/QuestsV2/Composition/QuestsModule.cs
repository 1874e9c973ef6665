/*
 * Composition root for quests v2: registers the shared settings and loads the lobby notification
 * and quests screen modules into the same builder.
 */
using BB.Features.Composition.Infra;
using BB.Features.QuestsV2.Common;
using BB.Features.QuestsV2.LobbyNotification.Composition;
using BB.Features.QuestsV2.QuestsScreen.Composition;
using Ioc;

namespace BB.Features.QuestsV2.Composition
{
    internal class QuestsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // One settings instance per matching "Authenticated" scope, so its Dispose and
            // unsubscribe run when that scope ends.
            container.Register<IQuestsSettings, QuestsSettings>().InstancePerMatchingLifetimeScope("Authenticated");

            new QuestsLobbyNotificationModule().Load(container);
            new QuestsScreenModule().Load(container);
        }
    }
}
