/*
 * Creates a social network avatar frame view at the Size passed in.
 */
using BB.Features.Passport.Popups.AvatarFrames.Views;
using Monosyne;

namespace BB.Features.Passport.Popups.AvatarFrames
{
	public interface ISocialNetworkAvatarFrameViewFactory
	{
		ISocialNetworkAvatarFrameView Create(Size size);
	}
}
