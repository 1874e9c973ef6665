namespace BB.Features.Views
{
    public enum AnimationDirection
    {
        Up,
        Down,
        Left,
        Right,
        // The legacy map's lock label (BB.App Map/) names the key's flight so.
        RightToLeft = Left,
        LeftToRight = Right,
        // The legacy map's sections controller (BB.App Map/) scrolls by these.
        Top = Up,
        Bottom = Down
    }
}
