/*
 * Defines one string constant per profile field key, so every use of a key shares the same
 * spelling.
 */
namespace BB.Features.Communication.User
{
  public class ProfileEditableField
  {
    public const string Name = "customName";
    public const string FtueName = "ftueName";
    public const string Birthday = "customBirthday";
    public const string Gender = "customGender";
    public const string AvatarType = "avatarType";
    public const string AvatarId = "avatarId";
    public const string Flag = "flag";
    public const string AccessLevel = "accessLevel";
  }
}
