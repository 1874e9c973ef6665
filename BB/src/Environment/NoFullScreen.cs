/*
 * Full-screen implementation for platforms without the feature: IsAvailable is false, ModeChanged
 * is never raised, and reading or setting IsEnabled throws.
 */
using System;

namespace BB.Environment
{
    public class NoFullScreen : IFullScreen
    {
        public event Action<bool> ModeChanged;
        public bool IsAvailable => false;

        public bool IsEnabled
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }
    }
}
