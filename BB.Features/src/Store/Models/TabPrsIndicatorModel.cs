/*
 * Holds the text for a tab's tier indicator: main text, comment text and additional text. IsActive
 * is true only when the main text is non-empty. So Empty, and any model with a null or empty main
 * text, is inactive whatever the other two texts hold.
 */
namespace BB.Features.Store.Models
{
    public class TabPrsIndicatorModel
    {
        public TabPrsIndicatorModel(string indicatorText, string indicatorCommentText, string additionalIndicatorText)
        {
            IndicatorText = indicatorText;
            IndicatorCommentText = indicatorCommentText;
            AdditionalIndicatorText = additionalIndicatorText;
            IsActive = string.IsNullOrEmpty(IndicatorText) == false;
        }

        public readonly string IndicatorText;
        public readonly string IndicatorCommentText;
        public readonly string AdditionalIndicatorText;
        public readonly bool IsActive;

        public static readonly TabPrsIndicatorModel Empty = new TabPrsIndicatorModel(string.Empty, string.Empty, string.Empty);
    }
}
