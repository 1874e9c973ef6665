/*
 * Data container that holds an array of jumper records.
 */
namespace BB.Bingo.RoomModules.CatchToCollect.Common.Models {
    public class CatchToCollectDataModel {
        public JumperInfo[] birds;
    }
}
