/*
 * Maps a ball number to its bingo column in blocks of fifteen: 1–15 is B, 16–30 is I, 31–45 is N,
 * 46–60 is G and anything above is O; zero or negative numbers fall into B.
 */
namespace BB.Features.BingoColumn
{
    public static class BingoColumnUtils
    {
        public static BingoColumn GetBallColumn(this int ballNumber)
        {
            if (ballNumber <= 15)
                return BingoColumn.B;
            if (ballNumber <= 30)
                return BingoColumn.I;
            if (ballNumber <= 45)
                return BingoColumn.N;
            if (ballNumber <= 60)
                return BingoColumn.G;
            return BingoColumn.O;
        }
    }
}
