/*
 * Contract for gating spins: suspend and continue, wait, lock and release, and start a normal or
 * auto spin when allowed.
 */
using System.Threading.Tasks;

namespace BB.Slots.Common.Data
{
    public interface ISpinManager
    {
        bool IsSuspended { get; }
        
        void SuspendSpin();
        void ContinueSpin();
        Task WaitAsync();

        void LockSpin();
        void ReleaseSpin();

        void StartSpinIfPossible();
        void StartAutoSpinIfPossible();
    }
    
}
