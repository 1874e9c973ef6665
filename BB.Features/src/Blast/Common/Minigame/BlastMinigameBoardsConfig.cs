namespace BB.Features.Blast.Common.Minigame
{
  // ReSharper disable once InconsistentNaming
  internal class BlastMinigameBoardsConfig
  {
    /// <summary>
    /// snake_case field names match JSON keys, which is why the naming inspection is disabled.
    /// </summary>
    public BoardConfig[] boards;
  }

  // ReSharper disable once InconsistentNaming
  internal class BoardConfig
  {
    public string theme_name;
    public CellConfig[] cells;
  }
  
  // ReSharper disable once InconsistentNaming
  internal class CellConfig
  {
    /// <summary>
    /// Index of the cell on the board.
    /// </summary>
    public int index;
    public string view_type;
  }
}
