/*
 * Immutable outcome of one tutorial step, created only through the three factories: successful,
 * failed with a message, or cancelled. IsSuccessful and IsCancelled are never both true, and only
 * failures carry an ErrorMessage.
 */
namespace BB.Features.Chef.Popup.Tutorial
{
    internal class ChefTutorialStepResult
    {
        public readonly bool IsSuccessful;
        public readonly string ErrorMessage;
        public readonly bool IsCancelled;

        private ChefTutorialStepResult(bool isSuccessful, bool isCancelled, string errorMessage = null)
        {
            IsSuccessful = isSuccessful;
            IsCancelled = isCancelled;
            ErrorMessage = errorMessage;
        }

        public static ChefTutorialStepResult CreateSuccessful()
        {
            return new ChefTutorialStepResult(true, false);
        }

        public static ChefTutorialStepResult CreateFailed(string errorMessage)
        {
            return new ChefTutorialStepResult(false, false, errorMessage);
        }

        public static ChefTutorialStepResult CreateCancelled()
        {
            return new ChefTutorialStepResult(false, true);
        }
    }
}
