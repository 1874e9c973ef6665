/*
 * Wraps the array of per-card LightningCardConfigModel settings.
 */
namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    public class LightningCardConfigsModel
    {
        public LightningCardConfigModel[] cardConfigs;
    }
}
