/*
 * Per-city module info: the skin name used in asset paths and the rack settings.
 */
namespace BB.Bingo.RoomModules.CollectionMechanics.Common.Models
{
    public class CollectionMechanicsInfoModel
    {
        public readonly string SkinName;
        public readonly CollectionMechanicsSettings Settings;

        public CollectionMechanicsInfoModel(string skinName,
            CollectionMechanicsSettings settings)
        {
            SkinName = skinName;
            Settings = settings;
        }
    }
}
