/*
 * Drives the Facebook facade over a scripted SDK to check how it handles unauthorized calls. Such
 * a call makes the facade log out and sign in again. The call is retried when the same user comes
 * back, and a second unauthorized answer is passed to the caller. If a different user signs in,
 * later calls fail until Authenticate runs again. The Calls list records the order of SDK calls,
 * and each test compares it with the sequence it expects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Facebook.Common;
using Facebook.Common.Exceptions;
using Facebook.Common.Model;
using Xunit;

namespace Facebook.Common.Tests
{
    public class FacebookFacadeTests
    {
        // The SDK side the facade wraps: sign-ins answer the queued users, friend calls the queued results.
        private sealed class ScriptedFacebook : IFacebook
        {
            /// <summary>
            /// Each Authenticate takes the next queued user, and Dequeue throws on an empty queue,
            /// so a test must queue exactly as many sign-ins as it expects to happen.
            /// </summary>
            public readonly Queue<FacebookUser> SignIns = new Queue<FacebookUser>();
            /// <summary>
            /// Each GetFriends runs the next queued function on the thread pool, so a thrown
            /// exception comes back as a faulted task.
            /// </summary>
            public readonly Queue<Func<IEnumerable<FacebookFriend>>> FriendCalls = new Queue<Func<IEnumerable<FacebookFriend>>>();
            public readonly List<string> Calls = new List<string>();

            public Task<FacebookUser> Authenticate(string[] permissions = null, bool ignoreCachedToken = false)
            {
                Calls.Add("authenticate");
                return Task.FromResult(SignIns.Dequeue());
            }

            public Task Logout()
            {
                Calls.Add("logout");
                return Task.CompletedTask;
            }

            public Task<IEnumerable<FacebookFriend>> GetFriends()
            {
                Calls.Add("friends");
                return Task.Run(FriendCalls.Dequeue());
            }

            /// <summary>
            /// Members the facade isn't expected to use here throw, so any unexpected call fails
            /// the test.
            /// </summary>
            public string[] GrantedPermissions => throw new NotSupportedException();
            public string Api => throw new NotSupportedException();
            public DateTime TokenExpirationTime => throw new NotSupportedException();
            public Task<HashSet<string>> RequestNewPermissions(IEnumerable<string> permissions) => throw new NotSupportedException();
            public Task ReauthorizeDataAccess() => throw new NotSupportedException();
            public bool IsDataAccessExpired() => throw new NotSupportedException();
            public void UpdateDataProcessingOptions(DataProcessingOptions options) => throw new NotSupportedException();
            public Task<FacebookUser> GetMe(string[] userFields = null) => throw new NotSupportedException();
            public Task<IEnumerable<FacebookFriend>> GetInvitableFriends(IEnumerable<string> excludedIds) => throw new NotSupportedException();
            public Task<IEnumerable<string>> GetCurrentPermissionsAsync() => throw new NotSupportedException();
            public Task<bool> PostToWallViaDialog(string userId, string title, string caption, string description, string imageUrl, string objectUrl, string actionLink) => throw new NotSupportedException();
            public Task<string> PostPictureToStaging(Stream imageStream) => throw new NotSupportedException();
            public Task<bool> PostOgViaDialog(string ogAction, Dictionary<string, string> ogStoryParams, string ogObject) => throw new NotSupportedException();
            public Task<bool> PostOgViaDialog(string ogAction, string ogUrl, string ogObject) => throw new NotSupportedException();
            public Task<T> PostActivity<T>(string appId, Dictionary<string, string> parameters) => throw new NotSupportedException();
            public Task<AppRequestResult> SendAppRequest(string title, string message, IEnumerable<string> inviteTokens, string data = null) => throw new NotSupportedException();
            public Task<AppRequestResult> SendAppRequest(string title, string message, AppRequestFilter filter, string data = null) => throw new NotSupportedException();
            /// <summary>
            /// The events accept and drop handlers, so the facade can subscribe without failing.
            /// </summary>
            public event Func<Task> DialogOpened { add { } remove { } }
            public event Func<Task> DialogClosed { add { } remove { } }
            public Task<bool> HasPermission(string permission) => throw new NotSupportedException();
            public Task<string> FetchDeferredAppLinkData() => throw new NotSupportedException();
            public Task UpdateToken(string accessToken) => throw new NotSupportedException();
            public void LogEvent(string name, IReadOnlyDictionary<string, string> parameters = null) => throw new NotSupportedException();
            public void LogEvent(string name, double valueToSum, IReadOnlyDictionary<string, string> parameters = null) => throw new NotSupportedException();
            public string GetAuthenticatedUserPictureUri(string userId, int width, int height, bool useUserAccessToken = false) => throw new NotSupportedException();
        }

        /// <summary>
        /// The name repeats the id, and an empty permission array keeps Permissions non-null.
        /// </summary>
        private static FacebookUser User(string id) => new FacebookUser { Id = id, Name = id, Permissions = new string[0] };

        [Fact]
        public async Task UnauthorizedCallSignsInAgainAndIsRetried()
        {
            var facebook = new ScriptedFacebook();
            var facade = new FacebookFacade(facebook);
            var friend = new FacebookFriend();
            facebook.SignIns.Enqueue(User("1"));
            facebook.SignIns.Enqueue(User("1"));
            // Two sign-ins and two friend answers are queued: the first answer is unauthorized and
            // the second returns the friend. Getting the friend therefore takes a logout, another
            // sign-in and a second friends call.
            facebook.FriendCalls.Enqueue(() => throw new FacebookUnauthorizedCallException("expired"));
            facebook.FriendCalls.Enqueue(() => new[] { friend });

            await Assert.ThrowsAsync<FacebookUnauthorizedCallException>(() => facade.GetFriends());
            await facade.Authenticate();
            var friends = await facade.GetFriends();

            Assert.Same(friend, Assert.Single(friends));
            // The logout comes between the two sign-ins, so the facade drops the old session
            // before signing the same user in again.
            Assert.Equal(new[] { "authenticate", "friends", "logout", "authenticate", "friends" }, facebook.Calls);
        }

        [Fact]
        public async Task CallStillUnauthorizedAfterSigningInAgainFailsAndReleasesTheFacade()
        {
            var facebook = new ScriptedFacebook();
            var facade = new FacebookFacade(facebook);
            var friend = new FacebookFriend();
            facebook.SignIns.Enqueue(User("1"));
            facebook.SignIns.Enqueue(User("1"));
            facebook.FriendCalls.Enqueue(() => throw new FacebookUnauthorizedCallException("expired"));
            facebook.FriendCalls.Enqueue(() => throw new FacebookUnauthorizedCallException("expired"));
            facebook.FriendCalls.Enqueue(() => new[] { friend });

            await facade.Authenticate();
            // One facade call makes two friends calls here: the retry after signing in again gets
            // the second unauthorized answer, and the facade passes it on instead of retrying
            // again. The next GetFriends goes straight to the SDK and gets the third answer, which
            // is the single trailing "friends" in the expected calls.
            await Assert.ThrowsAsync<FacebookUnauthorizedCallException>(() => facade.GetFriends());
            Assert.Same(friend, Assert.Single(await facade.GetFriends()));
            Assert.Equal(new[] { "authenticate", "friends", "logout", "authenticate", "friends", "friends" }, facebook.Calls);
        }

        [Fact]
        public async Task AnotherUserSigningInOnRetryBlocksCallsUntilAuthenticated()
        {
            var facebook = new ScriptedFacebook();
            var facade = new FacebookFacade(facebook);
            facebook.SignIns.Enqueue(User("1"));
            // The sign-in after the unauthorized answer returns user 2 instead of 1, and the third
            // queued user serves the explicit Authenticate below.
            facebook.SignIns.Enqueue(User("2"));
            facebook.SignIns.Enqueue(User("2"));
            facebook.FriendCalls.Enqueue(() => throw new FacebookUnauthorizedCallException("expired"));
            facebook.FriendCalls.Enqueue(() => new FacebookFriend[0]);

            await facade.Authenticate();
            await Assert.ThrowsAsync<FacebookUserChangedException>(() => facade.GetFriends());
            // Only one friends answer remains, and the final call needs it, so this blocked call
            // must fail without reaching the SDK.
            await Assert.ThrowsAsync<FacebookUserChangedException>(() => facade.GetFriends());
            // Authenticating again accepts the new user and lifts the block.
            Assert.Equal("2", (await facade.Authenticate()).Id);
            Assert.Empty(await facade.GetFriends());
        }
    }
}
