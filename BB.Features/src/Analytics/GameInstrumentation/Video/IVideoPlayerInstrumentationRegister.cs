/*
 * Registers an additional instrumentation factory, either exclusively or alongside others; each
 * call returns an IDisposable that the caller keeps as the handle for that registration.
 */
using System;

namespace BB.Features.Analytics.GameInstrumentation.Video
{
    public interface IVideoPlayerInstrumentationRegister
    {
        IDisposable RegisterExclusiveInstrumentation(IVideoPlayerAdditionalInstrumentationFactory instrumentationFactory);

        IDisposable RegisterAdditionalInstrumentation(IVideoPlayerAdditionalInstrumentationFactory instrumentationFactory);
    }
}
