/*
 * Exposes the remembered bet index as a per-user setting property named "LastBetIndex", obtained
 * from the provider with 2 as its initial value.
 */
using BB.Features.Settings;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common
{
    public class SlotsMiniGameSettings
    {
        public readonly SettingProperty<int> LastBetIndex;

        public SlotsMiniGameSettings(UserSettingsProvider provider)
        {
            LastBetIndex = provider.GetOrCreateProperty("LastBetIndex", 2);
        }
    }
}
