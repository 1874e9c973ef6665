namespace BB.Features.Communication.Authentication.Dto
{
    /// <summary>
    /// Depiction of widget location in ui
    /// </summary>
    public enum PreRoundWidgetType
    {
        RightBffBadge = 1,
        TopStrip = 2,
        // The name the women soccer room feature reads for the BFF badge.
        Bff = RightBffBadge,
        // The names BB.Bingo's HiddenObjects (PrizeDriveEvent) and ScratchCards (EVENT) modules read for the
        // event's top widget.
        PrizeDriveEvent = TopStrip,
        EVENT = TopStrip,
        // The name BB.Bingo's Dice module reads for the event's top widget (placed in the special-events wrapper).
        SpecialEvents = TopStrip,
        // The names BB.Bingo's Thanksgiving (Merged: its progress and modes widgets on top) and CatchAndFire
        // (NativeScroller: its BFF widget; SimpleProgressBar: its top progress widget) modules read.
        Merged = TopStrip,
        NativeScroller = RightBffBadge,
        SimpleProgressBar = TopStrip,
        // The name BB.Bingo's Lightning module reads for its pre-round BFF widget.
        PreRoundBff = RightBffBadge
    }
}
