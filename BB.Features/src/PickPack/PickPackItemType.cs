/*
 * Four item tiers numbered from one, so zero has no name.
 */
namespace BB.Features.PickPack
{
    public enum PickPackItemType
    {
        Normal = 1,

        Big = 2,

        Super = 3,

        Mega = 4
    }
}
