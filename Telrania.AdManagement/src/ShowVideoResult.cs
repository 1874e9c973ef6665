/*
 * Outcome of a closed rewarded video: whether the reward callback and a click were seen before the
 * close.
 */
namespace Telrania.AdManagement
{
    public class ShowVideoResult
    {
        public readonly bool Completed;
        public readonly bool Clicked;

        public ShowVideoResult(bool completed, bool clicked)
        {
            Completed = completed;
            Clicked = clicked;
        }
    }
}
