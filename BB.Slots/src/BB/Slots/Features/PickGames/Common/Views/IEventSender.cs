/*
 * Contract for firing named events asynchronously, split into feature-specific and common events.
 */
using System.Threading.Tasks;

namespace BB.Slots.Features.PickGames.Common.Views
{
    public interface IEventSender
    {
        Task SendSpecificEventAsync(string name);
        Task SendCommonEventAsync(string name);
    }
}
