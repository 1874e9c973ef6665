/*
 * Maps each edit-profile, first-time-setup and config resource to a fixed path string under one
 * root folder. Every method is a plain concatenation with no lookups or state, so it returns the
 * same string on every call.
 */
namespace BB.Features.EditProfile
{
	internal class EditProfilePathResolver : IEditProfilePathResolver
	{
		private const string UserProfileResourcesPath = "dynamic/features/user_profile";
		/// <summary>
		/// The three folder paths all build on UserProfileResourcesPath, so changing that constant
		/// moves every resource returned below.
		/// </summary>
		private static readonly string EditProfileResourcesPath = UserProfileResourcesPath + "/edit_profile";
		private static readonly string FirstTimeUserExperienceResourcesPath = UserProfileResourcesPath + "/first_time_user_experience";
		private static readonly string ConfigResourcesPath = UserProfileResourcesPath + "/config";

		/// <summary>
		/// Most popup and item names end in #.object, while the avatar, country and tooltip
		/// templates end in plain .object; copy the exact suffix when adding a path.
		/// </summary>
		public string ResolveEditProfilePopupPath() => EditProfileResourcesPath + "/edit_profile_popup#.object";
		public string ResolveEditGenderPopupPath() => EditProfileResourcesPath + "/edit_gender_popup#.object";
		public string ResolveEditAvatarPopupPath() => EditProfileResourcesPath + "/edit_avatar_popup#.object";
		public string ResolveEditProfileAvatarTemplatePath() => EditProfileResourcesPath + "/avatar_item.object";
		public string ResolveEditEmailPopupPath() => EditProfileResourcesPath + "/edit_email_popup#.object";
		public string ResolveEditBirthdatePopupPath() => EditProfileResourcesPath + "/edit_birthdate_popup#.object";
		public string ResolveEditBirthdateTemplateViewPath() => EditProfileResourcesPath + "/birthdate_item#.object";
		public string ResolveEditBirthdatePaddingViewPath() => EditProfileResourcesPath + "/birthdate_padding#.object";
		public string ResolveEditNamePopupPath() => EditProfileResourcesPath + "/edit_name_popup#.object";
		public string ResolveEditCountryPopupPath() => EditProfileResourcesPath + "/edit_country_popup#.object";
		public string ResolveEmailVerificationPopupPath() => EditProfileResourcesPath + "/thank_you_popup#.object";
		public string ResolveEditProfileCountryTemplatePath() => EditProfileResourcesPath + "/country_item.object";
		/// <summary>
		/// Uses the same file name, avatar_item.object, as ResolveEditProfileAvatarTemplatePath but
		/// sits in the first-time folder, so the two are separate templates.
		/// </summary>
		public string ResolveSetProfileAvatarTemplatePath() => FirstTimeUserExperienceResourcesPath + "/avatar_item.object";
		public string ResolveSetProfilePopupPath() => FirstTimeUserExperienceResourcesPath + "/set_profile_popup#.object";
		/// <summary>
		/// Example: this returns dynamic/features/user_profile/config/config.json, the only path
		/// here that is not an .object file.
		/// </summary>
		public string ResolveConfigPath() => ConfigResourcesPath + "/config.json";
		public string ResolveNiceToMeetYouTooltipPath() => FirstTimeUserExperienceResourcesPath + "/nice_to_meet_you_tooltip.object";
	}
}
