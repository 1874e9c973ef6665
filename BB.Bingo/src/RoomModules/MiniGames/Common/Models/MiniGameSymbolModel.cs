/*
 * Plain data for one mini game symbol; SoundId starts at zero.
 */
namespace BB.Bingo.RoomModules.MiniGames.Common.Models
{
  public class MiniGameSymbolModel
  {
    public string InstanceName;
    public int SymbolId;
    public int SoundId = 0;
    public int ParentSymbolId;
    public int RowSpan;
    public int YIndex;
  }
}
