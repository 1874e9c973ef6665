/*
 * A grid node exposes its row and column, plus a StepValue field that the path finder overwrites
 * during each search.
 */
namespace BB.Bingo.Common.PathFinders.LeeAlgorithm {
    internal abstract class LeeAlgorithmNodeModelBase {
        public abstract int RowIndex { get; }
        public abstract int ColumnIndex { get; }
        public int StepValue;
    }
}
