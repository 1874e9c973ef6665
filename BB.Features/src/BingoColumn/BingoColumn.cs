/*
 * The five columns of a bingo card, B through O, numbered 0 to 4 in declaration order.
 */
namespace BB.Features.BingoColumn
{
    public enum BingoColumn
    {
        B,
        I,
        N,
        G,
        O
    }
}
