/*
 * Maps server profile responses to client models. ToUserProfileModel converts a profile response
 * field by field, with fallbacks for values that don't parse. ToUserProfileConfigModel builds the
 * config model through the Fill helpers, each of which reads one field of fieldsValues. Several
 * config fields arrive as string arrays whose first element holds a JSON document, read with
 * Json.NET. An array that IsNullOrEmpty rejects selects a built-in default instead.
 */
using System;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Models;
using BB.Utils;
using BB.Features.Communication.User.Model;
using BB.Features.User.Models.Dtos;
using System.Linq;
using BB.Features.Utils;
using Newtonsoft.Json;

namespace BB.Features.User
{
	internal class UserProfileDataConverter : IUserProfileDataConverter
	{
		public UserProfileModel ToUserProfileModel(GetUserProfileResponse response)
		{
			var model = new UserProfileModel();
			model.UserName = response.name;
			// An unparseable birthday becomes UserBirthdayModel.Empty rather than failing the
			// conversion.
			model.Birthday = UserBirthdayModel.TryParse(response.birthday, out var birthday) ? birthday : UserBirthdayModel.Empty;
			model.Gender = response.gender.ToGenderType();
			model.Email = new UserEmailModel(response.email, response.verifiedEmail, response.pendingEmail);
			// With an unrecognised avatar type, the avatar is left unset on the model.
			if (UserAvatarConverter.TryParseType(response.avatarType, out var avatarType))
				model.Avatar = new UserAvatarModel(avatarType, response.avatarId);
			model.Flag = response.flag;
			// Parsing is case-sensitive, and a missing or unknown access level falls back to
			// FriendsOnlyCanContact.
			model.Privacy = Enum.TryParse<Privacy>(response.accessLevel, false, out var privacy) ? privacy : Privacy.FriendsOnlyCanContact;
			model.DefaultFacebookFirstName = response.defaultFacebookFirstName;
			
			return model;
		}

		public UserProfileConfigModel ToUserProfileConfigModel(GetUserProfileConfigResponse response)
		{
			var model = new UserProfileConfigModel();
			FillEmbeddedAvatars(model, response.fieldsValues);
			FillCountries(model, response.fieldsValues);
			FillNameConfig(model, response.fieldsValues);
			FillBirthdayConfig(model, response.fieldsValues, response.modificationLeftovers.customBirthday);
			// Takes the first pattern, or null when the array is null or empty.
			model.EmailRegexPattern = response.fieldsValues.emailRegexPatternConfig?.FirstOrDefault();
			model.CountOfNameModificationsLeft = response.modificationLeftovers.customName;
			return model;
		}

		public SetProfileDataResult ToSetProfileDataResult(SetUserProfileResponse response)
		{
			return new SetProfileDataResult(response.IsSuccessful, response.ValidationErrors);
		}

		/// <summary>
		/// A null response counts as a valid name; any response object is treated as a failure
		/// carrying its data.
		/// </summary>
		public ValidateNameDataResult ToValidateNameDataResult(UserProfileValidatorResponse response)
		{
			if (response == null)
				return new ValidateNameDataResult(true);
			else
				return new ValidateNameDataResult(false, response.data);
		}

		private static void FillEmbeddedAvatars(UserProfileConfigModel model, GetUserProfileConfigResponse.FieldsValuesDto fieldValues)
		{
			var embeddedAvatars = fieldValues.defaultAvatars.IsNullOrEmpty()
				? Array.Empty<UserAvatarModel>()
				: ToEmbeddedAvatars(fieldValues.defaultAvatars);

			model.EmbeddedAvatars = embeddedAvatars;
		}

		private static UserAvatarModel[] ToEmbeddedAvatars(string[] avatarIdentifiers)
		{
			return avatarIdentifiers
				.Select(id => new UserAvatarModel(UserAvatarType.Embedded, id))
				.ToArray();
		}

		private static void FillCountries(UserProfileConfigModel model, GetUserProfileConfigResponse.FieldsValuesDto fieldValues)
		{
			var countriesModel = fieldValues.countryConfig.IsNullOrEmpty()
				? Array.Empty<CountryModel>()
				: ToCountryModels(fieldValues.countryConfig);

			model.Countries = countriesModel;
		}

		/// <summary>
		/// Only the first string is read, and it must be a JSON array of country objects.
		/// </summary>
		private static CountryModel[] ToCountryModels(string[] countryModels) => JsonConvert.DeserializeObject<CountryModel[]>(countryModels.First());

		private static void FillNameConfig(UserProfileConfigModel model, GetUserProfileConfigResponse.FieldsValuesDto fieldValues) =>
			model.NameRestrictions = fieldValues.customNameConfig.IsNullOrEmpty()
				? NameRestrictionsConfig.Default
				: ToNameRestrictionsModel(fieldValues.customNameConfig);

		/// <summary>
		/// The remaining modification count is stored only when both dates parse. The default
		/// config is used when the config array is empty or either date fails to parse. It keeps a
		/// count of zero, so birthday editing is then disallowed.
		/// </summary>
		private static void FillBirthdayConfig(UserProfileConfigModel model, GetUserProfileConfigResponse.FieldsValuesDto fieldsValues, int modificationsCount) 
		{
			if(fieldsValues.customBirthdayConfig.IsNullOrEmpty())
			{
				model.Birthday = BirthdayConfig.Default;
				return;
			}
			var birthdayConfigDto = JsonConvert.DeserializeObject<BirthdayConfigDto>(fieldsValues.customBirthdayConfig.First());
			if(UserBirthdayModel.TryParse(birthdayConfigDto.minDate, out var minDate) && UserBirthdayModel.TryParse(birthdayConfigDto.defaultDate, out var defaultBirthdayDate))
			{
				model.Birthday = new BirthdayConfig(minDate.ToDateTime(), defaultBirthdayDate.ToDateTime(), birthdayConfigDto.ageRestriction);
				model.Birthday.BirthdayModificationCount = modificationsCount;
			}
			else
			{
				model.Birthday = BirthdayConfig.Default;
			}
		}

		private static NameRestrictionsConfig ToNameRestrictionsModel(string[] nameRestrictions) => JsonConvert.DeserializeObject<NameRestrictionsConfig>(nameRestrictions.First());	
	}
}
