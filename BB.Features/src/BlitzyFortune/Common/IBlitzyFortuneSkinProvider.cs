/*
 * Returns a skin identifier for Blitzy Fortune as a string.
 */
namespace BB.Features.BlitzyFortune.Common
{
    internal interface IBlitzyFortuneSkinProvider
    {
        string GetSkin();
    }
}
