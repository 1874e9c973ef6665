/*
 * Names one validator type for a field, compared against the ValidatorTypes constants.
 */
namespace BB.Features.Communication.User.Model
{
    public class FieldValidationResponse
    {
        public string validatorType;
    }
}
