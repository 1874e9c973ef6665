/*
 * Checks that a rewarded-video load on CrossPlatformPamSdk ends cancelled when its token is
 * cancelled before the native SDK answers. The SDK given to Init is a DispatchProxy that returns a
 * default value from every call and never reports back, so only the token can end the load.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Telrania.AdManagement.Tests
{
    public class LoadRewardedVideoTests
    {
        /// <summary>A native SDK whose load is still running: it takes the call and reports nothing yet.</summary>
        public class PendingSdk : DispatchProxy
        {
            /// <summary>
            /// Value-type returns get a fresh zeroed instance, because a null returned for them
            /// would fail when the proxy unboxes it. Void and reference-type returns get null.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
                => method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }

        [Fact]
        public async Task LoadEndsCancelledWhenItsTokenIsCancelledBeforeTheSdkAnswers()
        {
            // Instance lives for the whole process, so Init runs only when no SDK has been
            // registered yet.
            if (CrossPlatformPamSdk.Instance == null)
            {
                CrossPlatformPamSdk.Init(DispatchProxy.Create<IPamSdk, PendingSdk>());
            }

            using (var cts = new CancellationTokenSource())
            {
                var load = CrossPlatformPamSdk.Instance.LoadRewardedVideoAsync("daily", cts.Token);
                cts.Cancel();

                // Racing the load against a five-second delay lets a load that never ends fail the
                // test instead of hanging it.
                Assert.Same(load, await Task.WhenAny(load, Task.Delay(5000)));
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => load);
            }
        }
    }
}
