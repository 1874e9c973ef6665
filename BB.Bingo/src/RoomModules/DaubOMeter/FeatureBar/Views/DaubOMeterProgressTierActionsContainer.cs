/*
 * Holds the three state-switch delegates for one tier, covering win styling, progress fill and
 * level point, as a value in the base view's tier table.
 */
using System;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
  internal sealed class DaubOMeterProgressTierActionsContainer
  {
    public readonly Action    WihStateAction;
    public readonly Action    ProgressStateAction;
    public readonly Action    LevelStateAction;

    public DaubOMeterProgressTierActionsContainer(Action wihStateAction, Action progressStateAction, Action levelStateAction)
    {
      WihStateAction        = wihStateAction;
      ProgressStateAction   = progressStateAction;
      LevelStateAction      = levelStateAction;
    }
  }
}
