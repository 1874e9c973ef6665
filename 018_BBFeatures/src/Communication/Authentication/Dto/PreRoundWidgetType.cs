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
        Bff = RightBffBadge
    }
}
