/*
 * Describes one cell: a fixed index, a view type and an open flag. OverridenIndex starts equal to
 * Index.
 */
namespace BB.Features.Blast.Common.Models
{
  internal class BlastCellDataModel
  {
    public readonly int Index;
    public string ViewType;
    public bool IsOpened;
    
    public int OverridenIndex;

    public BlastCellDataModel(int index, string randomViewId)
    {
      Index = index;
      ViewType = randomViewId;
      OverridenIndex = index;
    }
  }
}
