using System;

namespace BB.Features.Chef.External.NewIngredients
{
    /// <summary>
    /// Settings for new ingredients popup. Can passed in <seealso cref="IChefPresenterService.ShowNewIngredientsPopupAsync"/> parameters 
    /// </summary>
    public class ChefNewIngredientsPopupSettings
    {
        /// <summary>
        /// The maximum ingredients to display per one new ingredients popup.
        /// </summary>
        public const int MaxIngredientsPerPopup = 23;
        
        /// <summary>
        /// Gets a type of the ingredients popup.
        /// </summary>
        public static readonly ChefNewIngredientsPopupSettings Default =
            new ChefNewIngredientsPopupSettings(TimeSpan.Zero);
        
        /// <summary>
        /// Shows the ingredients popup with 3 seconds of autoclose. it is needed for e.g. showing ingredients after round is finished.
        /// </summary>
        public static readonly ChefNewIngredientsPopupSettings RoundSummary =
            new ChefNewIngredientsPopupSettings(TimeSpan.FromSeconds(3));

        #region Implementation
        
        /// <summary>
        /// Private, so only the Default and RoundSummary presets exist.
        /// </summary>
        private ChefNewIngredientsPopupSettings(TimeSpan autoCloseInterval)
        {
            AutoCloseInterval = autoCloseInterval;
            // A zero or negative interval means no auto close. Default uses zero; RoundSummary
            // uses 3 s, so NeedAutoClose is true.
            NeedAutoClose = autoCloseInterval > TimeSpan.Zero;
        }
        
        public readonly TimeSpan AutoCloseInterval;
        
        public readonly bool NeedAutoClose;
        
        #endregion
    }
}
