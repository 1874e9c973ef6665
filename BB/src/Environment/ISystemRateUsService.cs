/*
 * Shows the system rate popup; the returned task yields a bool.
 */
using System.Threading.Tasks;

namespace BB.Environment
{
    public interface ISystemRateUsService
    {
        Task<bool> ShowPopupAsync();
    }
}
