namespace BB.Features.Views
{
    public enum AnimationDirection
    {
        Up,
        Down,
        Left,
        Right
    }
}
