namespace BB.Features.Postcard.Badges
{
    /// <summary>
    /// Visual style of an event badge on a postcard.
    /// </summary>
    public enum EventBadgeStyle
    {
        Event,
        MegaEvent,
        // Names BB.Bingo's Bff room event badge (RoundEvents BffRoomEventBadgeView) reads.
        Default = Event,
        Mega = MegaEvent
    }
}
