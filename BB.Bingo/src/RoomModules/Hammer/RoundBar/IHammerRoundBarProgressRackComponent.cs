/*
 * Contract for the round-bar progress rack: a maximum, an instant setter and an awaitable animated
 * move between two values.
 */
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    public interface IHammerRoundBarProgressRackComponent
    {
        void SetMaxValue(int value);

        Task SetProgressAnimatedAsync(int fromValue, int toValue);

        void SetProgress(int toValue);
    }
}
