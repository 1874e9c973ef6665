namespace BB.Features.Postcard.Badges
{
    /// <summary>
    /// Visual style of an event badge on a postcard.
    /// </summary>
    public enum EventBadgeStyle
    {
        Event,
        MegaEvent,
        // Names 014's Bff room event badge (RoundEvents BffRoomEventBadgeView) reads.
        Default = Event,
        Mega = MegaEvent
    }
}
