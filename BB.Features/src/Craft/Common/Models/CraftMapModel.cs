/*
 * Holds the ordered round models that make up a craft map.
 */
namespace BB.Features.Craft.Common.Models
{
    internal class CraftMapModel
    {
        public readonly CraftMapRoundModel[] Rounds;

        public CraftMapModel(CraftMapRoundModel[] rounds)
        {
            Rounds = rounds;
        }
    }
}
