using BB.Features.StyleUi.Common.Models;

namespace BB.Features.StyleUi.Common.Validators
{
    internal interface IStyleUiModelValidator
    {
        /// <summary>
        /// Validates model for having possibility to read it
        /// </summary>
        /// <param name="styleUi">StyleUiModel to validate</param>
        /// <param name="ignoreMinorErrors">Success if only minor errors were found</param>
        /// <returns></returns>
        public bool ValidateModel(StyleUiModel styleUi, bool ignoreMinorErrors);
    }
}
