/*
 * Pages through scroll content. Sizes are set by SetParams, and movement goes by next, previous,
 * first, last or page number.
 */
namespace BB.UI.ScrollBehavior
{
    public interface IPaginator
    {
        float Current { get; }
        int PageSize { get; }
        bool CanShowNext { get; }
        bool CanShowPrevious { get; }

        void SetParams(int pageSize, int contentSize);
        void Next();
        void Previous();
        float CalculateNext(float current, float delta);
        float CalculatePrevious(float current, float delta);

        /// <summary>
        /// The start offset defaults to 0.
        /// </summary>
        void Reset(float startOffset = 0f);
        void FirstPage();
        void LastPage();
        void GoToPage(int pageNo);
    }
}
