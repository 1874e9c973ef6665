// Stand-in for the Facebook Android SDK's share and game-request part (Xamarin.Facebook.Share.*): contents are built, but with no network a dialog ends with a connection error.
using System;
using System.Collections.Generic;
using Android.App;
using Xamarin.Facebook.Internal;

namespace Xamarin.Facebook.Share
{
    public class SharerResult : Java.Lang.Object
    {
        public string PostId { get; }
    }
}

namespace Xamarin.Facebook.Share.Model
{
    public abstract class ShareContent : Java.Lang.Object
    {
        public Android.Net.Uri ContentUrl { get; internal set; }

        public abstract class Builder : Java.Lang.Object
        {
            internal Android.Net.Uri ContentUrlValue;

            public Builder SetContentUrl(Android.Net.Uri contentUrl)
            {
                ContentUrlValue = contentUrl;
                return this;
            }
        }
    }

    public class ShareLinkContent : ShareContent
    {
        public string ContentTitle { get; private set; }
        public string ContentDescription { get; private set; }
        public Android.Net.Uri ImageUrl { get; private set; }

        public new class Builder : ShareContent.Builder
        {
            private string _title;
            private string _description;
            private Android.Net.Uri _imageUrl;

            public Builder SetContentTitle(string title) { _title = title; return this; }
            public Builder SetContentDescription(string description) { _description = description; return this; }
            public Builder SetImageUrl(Android.Net.Uri imageUrl) { _imageUrl = imageUrl; return this; }

            public ShareLinkContent Build()
            {
                return new ShareLinkContent { ContentTitle = _title, ContentDescription = _description, ImageUrl = _imageUrl, ContentUrl = ContentUrlValue };
            }
        }
    }

    public class ShareOpenGraphObject : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public class Builder : Java.Lang.Object
        {
            private readonly ShareOpenGraphObject _object = new ShareOpenGraphObject();

            public Builder PutString(string key, string value) { _object.Values[key] = value; return this; }

            /// <summary>
            /// Build returns the same object each time, so setters called after Build change what
            /// was built; the SDK's build makes a new object.
            /// </summary>
            public ShareOpenGraphObject Build() => _object;
        }
    }

    public class ShareOpenGraphAction : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public string ActionType { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private readonly ShareOpenGraphAction _action = new ShareOpenGraphAction();

            public Builder SetActionType(string actionType) { _action.ActionType = actionType; return this; }
            public Builder PutString(string key, string value) { _action.Values[key] = value; return this; }
            public Builder PutObject(string key, ShareOpenGraphObject value) { _action.Values[key] = value; return this; }

            /// <summary>
            /// As with the object builder, Build hands out the one instance the setters keep
            /// changing.
            /// </summary>
            public ShareOpenGraphAction Build() => _action;
        }
    }

    public class ShareOpenGraphContent : ShareContent
    {
        public string PreviewPropertyName { get; private set; }
        public ShareOpenGraphAction Action { get; private set; }

        public new class Builder : ShareContent.Builder
        {
            private readonly ShareOpenGraphContent _content = new ShareOpenGraphContent();

            public Builder SetPreviewPropertyName(string name) { _content.PreviewPropertyName = name; return this; }
            public Builder SetAction(ShareOpenGraphAction action) { _content.Action = action; return this; }

            /// <summary>
            /// Build returns the one shared instance and copies ContentUrl only at this point, so
            /// later setters also change content already built.
            /// </summary>
            public ShareOpenGraphContent Build()
            {
                _content.ContentUrl = ContentUrlValue;
                return _content;
            }
        }
    }

    public class GameRequestContent : Java.Lang.Object
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public string To { get; private set; }
        public string Data { get; private set; }
        public Filters Filter { get; private set; }

        public sealed class Filters : Java.Lang.Object
        {
            private readonly string _name;

            private Filters(string name)
            {
                _name = name;
            }

            public static Filters AppUsers { get; } = new Filters("APP_USERS");
            public static Filters AppNonUsers { get; } = new Filters("APP_NON_USERS");

            public override string ToString() => _name;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly GameRequestContent _content = new GameRequestContent();

            public Builder SetTitle(string title) { _content.Title = title; return this; }
            public Builder SetMessage(string message) { _content.Message = message; return this; }
            public Builder SetTo(string to) { _content.To = to; return this; }
            public Builder SetData(string data) { _content.Data = data; return this; }
            public Builder SetFilters(Filters filters) { _content.Filter = filters; return this; }

            /// <summary>
            /// Returns the single instance the setters write to, not a new copy per Build as in the
            /// SDK.
            /// </summary>
            public GameRequestContent Build() => _content;
        }
    }
}

namespace Xamarin.Facebook.Internal
{
    /// <summary>A dialog needs the Facebook app or its web page; with neither reachable, showing one reports a connection error.</summary>
    public abstract class FacebookDialogBase : Java.Lang.Object
    {
        private IFacebookCallback _callback;

        protected FacebookDialogBase(Activity activity)
        {
        }

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// content is not checked, and the error reaches the callback synchronously during Show.
        /// </summary>
        public void Show(Java.Lang.Object content)
        {
            _callback?.OnError(new FacebookException("No network connection: the dialog cannot be shown."));
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    public class ShareDialog : FacebookDialogBase
    {
        public ShareDialog(Activity activity) : base(activity)
        {
        }

        public void Show(Model.ShareContent content, Mode mode) => Show(content);

        public sealed class Mode : Java.Lang.Object
        {
            private static readonly string[] Names = { "AUTOMATIC", "NATIVE", "WEB", "FEED" };
            private readonly string _name;

            private Mode(string name)
            {
                _name = name;
            }

            /// <summary>
            /// An unknown name throws Throwable here, where Java's valueOf throws
            /// IllegalArgumentException; each call gives a new instance.
            /// </summary>
            public static Mode ValueOf(string name)
            {
                if (Array.IndexOf(Names, name) < 0)
                {
                    throw new Java.Lang.Throwable("No enum constant ShareDialog.Mode." + name);
                }

                return new Mode(name);
            }

            public override string ToString() => _name;
        }
    }

    public class GameRequestDialog : FacebookDialogBase
    {
        public GameRequestDialog(Activity activity) : base(activity)
        {
        }

        public class Result : Java.Lang.Object
        {
            public string RequestId { get; }
            public IList<string> RequestRecipients { get; }
        }
    }
}
