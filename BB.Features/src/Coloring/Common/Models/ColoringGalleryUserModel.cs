/*
 * Readonly data for one user in the drawing gallery. The gallery controller sends Id when fetching
 * that user's drawings, and uses the name, avatar, frame and IsMe for the avatar header.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Coloring.Common.Models
{
    internal class ColoringGalleryUserModel
    {
        public readonly string Id;
        public readonly string Name;
        public readonly bool IsMe;
        public readonly UserAvatarModel AvatarModel;
        public readonly int FrameId;
        public readonly bool HasSubmittedDrawings;

        public ColoringGalleryUserModel(string id, string name, bool isMe, UserAvatarModel avatarModel, int frameId, bool canPlay)
        {
            Id = id;
            Name = name;
            IsMe = isMe;
            AvatarModel = avatarModel;
            FrameId = frameId;
            // HasSubmittedDrawings takes its value from the constructor parameter canPlay.
            HasSubmittedDrawings = canPlay;
        }
    }
}
