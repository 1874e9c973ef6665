using BB.Features.Chef.Popup.Main.CookingFlow.Common;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.Completed
{
    /// <summary>
    /// The popup shown when the secret category is completed.
    /// </summary>
    internal interface IChefSecretCategoryCompletedPopup : IChefCompletionPopup
    {
    }
}
