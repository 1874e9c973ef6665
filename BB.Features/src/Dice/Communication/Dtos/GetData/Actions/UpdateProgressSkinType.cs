/*
 * Lists the two skins for progress updates: default and golden.
 */
namespace BB.Features.Dice.Communication.Dtos.GetData.Actions
{
    public enum UpdateProgressSkinType
    {
        Default,
        Golden
    }
}
