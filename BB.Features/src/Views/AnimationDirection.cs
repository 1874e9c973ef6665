namespace BB.Features.Views
{
    public enum AnimationDirection
    {
        Up,
        Down,
        Left,
        Right,
        // The legacy map's lock label (017 Map/) names the key's flight so.
        RightToLeft = Left,
        LeftToRight = Right,
        // The legacy map's sections controller (017 Map/) scrolls by these.
        Top = Up,
        Bottom = Down
    }
}
