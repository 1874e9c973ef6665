namespace BB.Features.User.Avatar.Models
{
    public enum UserAvatarType
    {
        /// <summary>
        /// Stub is the default value, 0.
        /// </summary>
        Stub,
        Embedded,
        Url,
        Facebook,
        /// <summary>
        /// The stub: an avatar with no picture to load.
        /// </summary>
        None = Stub
    }
}
