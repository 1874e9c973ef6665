/*
 * Wraps an ordered list of path squares as one path, and marks it valid only when the list holds
 * at least one square.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.DynamicPattern.Common.Models
{
    internal class DynamicPatternPathModel
    {
        public readonly IReadOnlyList<DynamicPatternPathSquareModel> PathSquares;
        public readonly bool IsValid;

        public DynamicPatternPathModel(IReadOnlyList<DynamicPatternPathSquareModel> pathSquares)
        {
            PathSquares = pathSquares;
            IsValid = PathSquares.Count > 0;
        }
    }
}
