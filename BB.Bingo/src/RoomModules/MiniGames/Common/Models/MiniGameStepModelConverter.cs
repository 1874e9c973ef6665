/*
 * Maps a MiniGameResponse to a MiniGameStepModel. It copies the view, turns winning_symbols into
 * position indexes and converts the rewards, with a null reward list becoming an empty array.
 */
using System.Linq;
using BB.Features.Rewards.Converters;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.MiniGames.Common.Models
{
  public static class MiniGameStepModelConverter
  {
    public static MiniGameStepModel ToModel(
       this Communication.MiniGameResponse response )
    {
      var stepModel = new MiniGameStepModel
      {
        View = response.view,
        WinningSymbols = GetWinningIndexes( response.view,
          response.winning_symbols ),
      };

      stepModel.Rewards = response.rewards?
        .Select( r => r.ToModel() ).ToArray() ?? new RewardModel[ 0 ];
      
      return stepModel;
    }

    /// <summary>
    /// With no winning_symbols, every view position counts, so a view of length 3 gives [0,1,2].
    /// Otherwise only positions holding a non-empty symbol are kept, so ["","A",null,"B"] gives
    /// [1,3].
    /// </summary>
    private static int[] GetWinningIndexes( string[] view, string[] winningSymbols )
    {
      if ( winningSymbols == null )
      {
        if ( view != null )
          return Enumerable.Range( 0, view.Length ).ToArray();
          
        return Core.Utils.Array<int>.Empty;
      }

      var result = new System.Collections.Generic.List<int>();

      for ( int i = 0; i < winningSymbols.Length; i++ )
      {
        if ( string.IsNullOrEmpty( winningSymbols[ i ] ) )
          continue;

        result.Add( i );
      }

      return result.ToArray();
    }
  }
}
