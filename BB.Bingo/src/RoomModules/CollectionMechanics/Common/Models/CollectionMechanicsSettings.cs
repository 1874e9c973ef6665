/*
 * Holds whether the collection rack starts shown; false when the server sent no settings.
 */
namespace BB.Bingo.RoomModules.CollectionMechanics.Common.Models
{
    public class CollectionMechanicsSettings
    {
        public readonly bool IsCollectionRackShowed;
        
        public CollectionMechanicsSettings(bool isCollectionRackShowed)
        {
            IsCollectionRackShowed = isCollectionRackShowed;
        }
    }
}
