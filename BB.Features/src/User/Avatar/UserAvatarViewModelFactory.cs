/*
 * Turns an avatar model, a frame ID and optional social indications into a UserAvatarViewModel.
 * The shorter Create overloads fill gaps from the current game session (profile avatar, inventory
 * frame, user ID) or with defaults (frame 0, no indications). They funnel into the three- and
 * four-argument forms, which share ResolveSource for where the picture comes from and
 * ResolveFrameName for which frame view to show. Picture URIs are not computed here; each model
 * gets a delegate that builds the URI on demand from a width and height.
 */
using XLog;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.SocialNetwork;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using ISocialNetwork = BB.SocialNetwork.ISocialNetwork;
using Type = BB.SocialNetwork.SocialNetworkType;

namespace BB.Features.User.Avatar
{
    public class UserAvatarViewModelFactory : IUserAvatarViewModelFactory
    {
        public UserAvatarViewModelFactory
        (
            GameSession serverSession,
            IStaticDataRepository staticDataRepository,
            ISocialNetwork socialNetwork,
            IFacebookPictureUriResolver facebookPictureUriResolver
        )
        {
            _serverSession = serverSession;
            _staticDataRepository = staticDataRepository;
            _socialNetwork = socialNetwork;
            _facebookPictureUriResolver = facebookPictureUriResolver;
        }

        public UserAvatarViewModel Create()
        {
            return Create(_serverSession.UserProfile.Avatar, _serverSession.UserInventory.FrameId, _serverSession.UserProfile.UserId);
        }

        /// <summary>
        /// Uses the session's avatar but, unlike the parameterless form, passes no user ID, so the
        /// result carries a null user ID.
        /// </summary>
        public UserAvatarViewModel Create(int frameId)
        {
            return Create(_serverSession.UserProfile.Avatar, frameId);
        }

        /// <summary>
        /// Frame 0 resolves to the "None" frame view.
        /// </summary>
        public UserAvatarViewModel Create(UserAvatarModel avatar)
        {
            return Create(avatar, 0);
        }

        public UserAvatarViewModel Create(UserAvatarModel avatar, int frameId)
        {
            return Create(avatar, frameId, SocialIndicationViewModel.None);
        }

        /// <summary>
        /// Indications are always None in this overload, whatever the caller's context.
        /// </summary>
        public UserAvatarViewModel Create(UserAvatarModel avatar, int frameId, string userId)
        {
            (UserAvatarSource source, UserAvatarUriDelegate uriResolver) = ResolveSource(avatar);

            string frameViewName = ResolveFrameName(frameId);

            return new UserAvatarViewModel(source, uriResolver, frameId, frameViewName, SocialIndicationViewModel.None, userId);
        }

        public UserAvatarViewModel Create(UserAvatarModel avatar, int frameId, SocialIndicationViewModel indications)
        {
            (UserAvatarSource source, UserAvatarUriDelegate uriResolver) = ResolveSource(avatar);

            string frameViewName = ResolveFrameName(frameId);

            return new UserAvatarViewModel(source, uriResolver, frameId, frameViewName, indications, null);
        }

        public UserAvatarViewModel Create(UserAvatarModel avatar, int frameId, SocialIndicationViewModel indications, string userId)
        {
            (UserAvatarSource source, UserAvatarUriDelegate uriResolver) = ResolveSource(avatar);

            string frameViewName = ResolveFrameName(frameId);

            return new UserAvatarViewModel(source, uriResolver, frameId, frameViewName, indications, userId);
        }

        /// <summary>
        /// Example: 0 gives "None" and -1 gives "Empty", and any other ID is looked up in the
        /// static frame data. An ID missing there is logged as an error and falls back to "None"
        /// rather than throwing.
        /// </summary>
        private string ResolveFrameName(int frameId)
        {
            switch (frameId)
            {
                case 0:
                    return "None";

                case -1:
                    return "Empty";

                default:
                    break;
            }

            FrameDto frameDto;
            if (_staticDataRepository.Frame.TryGetValue(frameId, out frameDto))
            {
                return frameDto.name;
            }

            Log.Error(string.Format("Unknown frameId. Frame value = {0}. Using default.", frameId));

            return "None";
        }

        /// <summary>
        /// Embedded avatars load as a remote object at a path built from the avatar ID and ignore
        /// the size. URL avatars return the stored ID unchanged as the URI.
        /// </summary>
        private (UserAvatarSource source, UserAvatarUriDelegate uriResolver) ResolveSource(UserAvatarModel avatar)
        {
            switch (avatar.Type)
            {
                case UserAvatarType.Embedded:
                    return (UserAvatarSource.Remote, (w, h) => $"dynamic/features/avatars/{avatar.Id}/avatar.object");

                case UserAvatarType.Url:
                    return (UserAvatarSource.Url, (w, h) => avatar.Id);

                // Facebook pictures resolve only when the active social network is Facebook.
                // Otherwise the case breaks out and the avatar is treated as Unknown, the same as
                // stub avatars.
                case UserAvatarType.Facebook:
                    if (_socialNetwork.SocialNetworkType == Type.Facebook)
                    {
                        return (UserAvatarSource.Url, (w, h) => _facebookPictureUriResolver.GetUserAvatarUri(avatar.Id, w, h));
                    }

                    break;
            }

           return (UserAvatarSource.Unknown, NullUriDelegate); 
        }

        private static readonly Logger Log = LogManager.Default.GetLogger ("UserAvatarViewModelFactory");

        /// <summary>
        /// Shared delegate for Unknown sources that yields a null URI for any size.
        /// </summary>
        private static readonly UserAvatarUriDelegate NullUriDelegate = (int w, int h) => null;

        private readonly GameSession _serverSession;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ISocialNetwork _socialNetwork;
        private readonly IFacebookPictureUriResolver _facebookPictureUriResolver;
    }
}
