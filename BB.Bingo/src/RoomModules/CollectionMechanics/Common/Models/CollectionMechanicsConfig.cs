/*
 * Config type with no fields and a shared static Default instance.
 */
namespace BB.Bingo.RoomModules.CollectionMechanics.Common.Models
{
    internal class CollectionMechanicsConfig
    { 
        public static CollectionMechanicsConfig Default = new CollectionMechanicsConfig();
    }
}
