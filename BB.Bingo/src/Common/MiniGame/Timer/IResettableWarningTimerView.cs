/*
 * Warning timer view that can also hide its time warning again.
 */
using System.Threading.Tasks;

namespace BB.Bingo.Common.MiniGame.Timer
{
    public interface IResettableWarningTimerView : IWarningTimerView
    {
        Task HideTimeWarningAsync();
    }
}
