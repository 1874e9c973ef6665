/*
 * Immutable avatar value that pairs a type with an id. It provides a shared stub instance and a
 * field-wise comparison.
 */
namespace BB.Features.User.Avatar.Models
{
    public class UserAvatarModel
    {
        public static readonly UserAvatarModel Stub = new UserAvatarModel(UserAvatarType.Stub, string.Empty);

        public readonly UserAvatarType Type;
        public readonly string Id;

        public UserAvatarModel(UserAvatarType type, string id)
        {
            Type = type;
            Id = id;
        }

        public bool IsStub => Type == UserAvatarType.Stub;

        /// <summary>
        /// avatar must be non-null. Two models match when both their type and their id are equal,
        /// whatever their references.
        /// </summary>
        public bool IsSame(UserAvatarModel avatar) => Type == avatar.Type && Id == avatar.Id;
    }
}
