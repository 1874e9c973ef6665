/*
 * Immutable description of how to display one avatar: where its image comes from, how to build its
 * address, which frame to draw and which social indicators to show.
 */
namespace BB.Features.User.Avatar.Views
{
    using Models;
    using JetBrains.Annotations;


    public class UserAvatarViewModel
    {
        /// <summary>
        /// Frame id -1 means no frame and 0 means the built-in default frame. UserAvatarView treats
        /// any other id as a remote frame resource.
        /// </summary>
        [PublicAPI] public const    int    EmptyFrameId            = -1;
        [PublicAPI] public const    int    DefaultFrameId          = 0;
        [PublicAPI] public const    string EmptyAvatarFrameName    = "Empty";
        [PublicAPI] public const    string DefaultAvatarFrameName  = "None";
        [PublicAPI] public const    string DefaultAvatarFrameResourcePath = "builtin/features/user_avatar/default_frame.object";

        [PublicAPI] public readonly UserAvatarSource      Source;
        /// <summary>
        /// Called with the placeholder width and height to produce the image URL or remote path.
        /// </summary>
        [PublicAPI] public readonly UserAvatarUriDelegate UriDelegate;
        [PublicAPI] public readonly int                   FrameId;
        [PublicAPI] public readonly string                FrameName;
        [PublicAPI] public readonly SocialIndicationViewModel SocialIndication;

        /// <summary>
        /// Optional. Without it, remote load errors are not reported.
        /// </summary>
        [CanBeNull] public readonly string UserId;

        public UserAvatarViewModel(UserAvatarSource      source,
                                   UserAvatarUriDelegate uriDelegate,
                                   int                   frameId,
                                   [NotNull] string      frameName,
                                   SocialIndicationViewModel socialIndication,
                                   string                userId = null)
        {
            Source      = source;
            UriDelegate = uriDelegate;
            FrameId     = frameId;
            FrameName   = frameName;
            SocialIndication = socialIndication;
            UserId      = userId;
        }

        /// <summary>
        /// An id that is neither -1 nor 0 is neither empty nor default.
        /// </summary>
        public bool IsEmptyFrame => FrameId == EmptyFrameId;
        public bool IsDefaultFrame => FrameId == DefaultFrameId;
    }
}
