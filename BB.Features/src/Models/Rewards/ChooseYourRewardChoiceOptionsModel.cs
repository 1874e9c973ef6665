/*
 * Immutable option for a single choose-your-reward choice, holding its skin path, set option id
 * and hidden reward skin id.
 */
namespace BB.Features.Models.Rewards
{
	public class ChooseYourRewardChoiceOptionsModel
	{
		public readonly string SkinPath;
		public readonly int SetOptionId;
		public readonly int HiddenRewardSkinId;

		public ChooseYourRewardChoiceOptionsModel(string skinPath, int setOptionId, int hiddenRewardSkinId)
		{
			SkinPath = skinPath;
			SetOptionId = setOptionId;
			HiddenRewardSkinId = hiddenRewardSkinId;
		}
	}
}
