namespace BB.Features.Communication.Authentication.Dto
{
    /// <summary>
    /// Depiction of widget location in ui
    /// </summary>
    public enum PreRoundWidgetType
    {
        RightBffBadge = 1,
        TopStrip = 2
    }
}
