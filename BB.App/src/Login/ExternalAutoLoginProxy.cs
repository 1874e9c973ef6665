/*
 * Exposes a status flag that GetStatusAndClear consumes. The call throws AppException unless the
 * flag is set; otherwise it clears the flag and returns true.
 */
using Core;

namespace BB.App.Login
{
    public class ExternalAutoLoginProxy : IExternalAutoLoginProxy
    {
        public bool HasStatus { get; private set; }

        public bool GetStatusAndClear()
        {
            if (!(HasStatus)) { throw new AppException("Unexpected invocation."); }
            HasStatus = false;
            return true;
        }
    }
}
