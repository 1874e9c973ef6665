/*
 * Signs in through AndroidFacebook built on a plain Activity. It checks that the attempt ends with
 * an unauthorized exception, raises DialogClosed exactly once and leaves no granted permissions.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Facebook.Common;
using Facebook.Common.Exceptions;
using Xunit;

namespace Facebook.XA.Tests
{
    public class AndroidFacebookTests
    {
        [Fact]
        public async Task SignInThroughTheSdkStandInEndsNotSignedInAndClosesTheDialog()
        {
            var activity = new Activity();
            var settings = new AndroidFacebookSettings("1", "bingo", "v12.0", TimeSpan.FromSeconds(5), 100, DataProcessingOptions.NotLimited, "client");
            AndroidFacebook.Initialize(activity, settings.AppId);
            var facebook = new AndroidFacebook(activity, new Lifecycle(), settings, new AndroidFacebookApi(activity, settings), new AndroidAppEvents(activity));
            var closed = 0;
            // Counts closings so the test can check that the dialog is closed exactly once even
            // though sign-in fails.
            facebook.DialogClosed += () => { closed++; return Task.CompletedTask; };

            await Assert.ThrowsAsync<FacebookUnauthorizedCallException>(() => facebook.Authenticate());

            Assert.Equal(1, closed);
            Assert.Empty(facebook.GrantedPermissions);
        }

        /// <summary>
        /// Both events start with empty handlers, so raising them before anyone subscribes doesn't
        /// hit a null delegate.
        /// </summary>
        private sealed class Lifecycle : IActivityLifecycle
        {
            public event Action Resumed = () => { };
            public event Action<int, Result, Intent> Resulted = (code, result, data) => { };
        }
    }
}
