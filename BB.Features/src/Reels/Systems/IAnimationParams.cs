namespace BB.Features.Reels.Systems
{
    public interface IAnimationParams
    {
        string AnimationName { get; }
    }
}
