/*
 * Carries the elapsed time in seconds for one animation step, fixed when the context is built.
 */
namespace lornerex.App.UI
{
    public class uiAnimationContext
    {
        public float SecDelta { get { return secDelta; } }

        readonly float secDelta = 1.0f;

        public uiAnimationContext(float secDelta)
        {
            this.secDelta = secDelta;
        }
    }
}
