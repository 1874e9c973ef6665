/*
 * Represents a bingo pattern as an array of cell indexes with value equality. Two models are equal
 * when their arrays hold the same elements, and the hash uses the same ArrayEqualityComparer, so
 * equal models hash alike in sets and dictionaries.
 */
using System;
using BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation.Views;
using BB.Bingo.RoomModules.BingoPatterns.PatternsPresentation.Views;
using BB.Features.Rewards.UIControls.GridLayout;
using BB.Utils;

namespace BB.Bingo.RoomModules.BingoPatterns.Common.Models
{
    internal class BingoPatternModel : IEquatable<BingoPatternModel>
    {
        public readonly int[] CellIndexes;

        public BingoPatternModel(int[] cellIndexes)
        {
            CellIndexes = cellIndexes;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type must match, so a derived instance never equals a base
            // instance, even with the same cells.
            return obj.GetType() == GetType() && Equals((BingoPatternModel) obj);
        }

        public bool Equals(BingoPatternModel other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two separate arrays with the same contents, for example {0, 6, 12} and {0, 6, 12},
            // compare equal.
            return new ArrayEqualityComparer<int>().Equals(CellIndexes, other.CellIndexes);
        }

        public override int GetHashCode()
        {
            // Hashes the array contents through the comparer Equals uses.
            return !(CellIndexes is null) ? new ArrayEqualityComparer<int>().GetHashCode(CellIndexes) : 0;
        }
    }
}
