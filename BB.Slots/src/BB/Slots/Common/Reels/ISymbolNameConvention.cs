/*
 * Maps model instance names to static and animated instance names, and supplies animation names:
 * animated or not, anticipation with or without a base name, default, appear and disappear.
 */
namespace BB.Slots.Common.Reels
{
    public interface ISymbolNameConvention
    {
        string GetStaticInstanceName(string modelInstanceName);
        string GetAnimatedInstanceName(string modelInstanceName);
        
        string GetAnimationName(bool animate);
        string GetAnticipationAnimationName(string animationName);
        string GetAnticipationAnimationName();
        string GetDefaultAnimationName();
        
        string GetAppearAnimationName();
        string GetDisappearAnimationName();
    }
}
