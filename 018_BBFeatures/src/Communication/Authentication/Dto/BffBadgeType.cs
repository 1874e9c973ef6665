namespace BB.Features.Communication.Authentication.Dto
{
    public enum BffBadgeType
    {
        None,
        Album,
        Chef
    }
}
