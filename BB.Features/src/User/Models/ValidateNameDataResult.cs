/*
 * Pairs a name validation outcome with the validator types reported as errors for the custom name.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.User.Model;
using BB.Utils;

namespace BB.Features.User.Models
{
    public class ValidateNameDataResult
    {
        public readonly IList<string> ValidationErrors;
        public readonly bool IsSuccessful;

        public ValidateNameDataResult(bool isSuccessful, UserProfileValidatorResponseData validationResponse = null)
        {
            IsSuccessful = isSuccessful;

            // ValidationErrors stays null when there is no response or the customName list is
            // empty, so readers must null-check it.
            if (validationResponse != null && !validationResponse.customName.IsNullOrEmpty())
            {
                ValidationErrors = validationResponse.customName.SelectArray(x => x.validatorType).ToList();
            }
        }
    }
}
