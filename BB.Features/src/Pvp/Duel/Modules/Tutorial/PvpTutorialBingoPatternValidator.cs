/*
 * Reports whether a card has a completed bingo line, counting a square as marked when its modifier
 * is DAUBED, JACK or FREE_SPACE. Squares are indexed so that index = i * rows + j, with each group
 * of `rows` consecutive indices forming one line. The method checks every such block, then every
 * strided line, then, on square cards only, both diagonals and the four corners.
 */
using System.Linq;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
  internal class PvpTutorialBingoPatternValidator : IPvpTutorialBingoPatternValidator
  {
    public bool IsPatternValid(PvpTutorialConfig duelConfig, PvpCardDto card)
    {
      var rows = duelConfig.CardRows;
      var columns = duelConfig.CardCols;
      var daubedSquares = card.squares
        .Where(s => s.modifier.type == "DAUBED" ||
                    s.modifier.type == "JACK" ||
                    s.modifier.type == "FREE_SPACE")
        .SelectArray(s => s.index);

      // Each i selects a consecutive block; e.g. with 5 rows, i = 1 checks indices 5 to 9.
      for (int i = 0; i < columns; i++)
        if(Enumerable
          .Range(0,rows)
          .All(j => daubedSquares.Contains( i*rows + j))) 
          return true;
      
      // The second loop takes every rows-th index; e.g. with 5 rows, line 0 is 0, 5, 10, 15,
      // 20.
      for (int i = 0; i < duelConfig.CardRows; i++)
        if(Enumerable
          .Range(0,columns)  
          .All(j => daubedSquares.Contains( i + j*rows)))
          return true;

      // Diagonals and corners exist only on square cards, so other shapes skip straight to false.
      if (columns == rows)
      {
        // Main diagonal, stepping by columns + 1; on a 5x5 card this is 0, 6, 12, 18, 24.
        if(Enumerable
          .Range(0, columns)  
          .All(i => daubedSquares.Contains(i + i * columns)))
          return true;

        // Anti-diagonal, stepping by columns - 1 from the last index of the first block; on 5x5
        // this is 4, 8, 12, 16, 20.
        if(Enumerable
          .Range(0, columns)  
          .All(i => daubedSquares.Contains(columns - i - 1 + i * columns)))
          return true;
        
        // The four corners; on 5x5 these are 0, 4, 20 and 24.
        if (daubedSquares.Contains(0) 
          && daubedSquares.Contains(columns - 1)
          && daubedSquares.Contains(rows * (columns-1))
          && daubedSquares.Contains(rows * columns-1))
          return true;
      }
      
      return false;
    }
  }
}
