/*
 * Fast-forward button kinds are numbered from 1, so the default value 0 has no named member.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public enum FastForwardButtonType
    {
        NonToggleable = 1,
        Toggleable = 2,
        SingleOrOff = 3,
        Skip = 4,
        Toggle = 5
    }
}
