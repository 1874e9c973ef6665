/*
 * Holds the immutable title, message, icon bitmap and text color that the notification factory
 * fills from the payload or app resources and reads when building custom views.
 */
using Android.Graphics;

namespace BB.App.Android.Appboy.Models
{
    public sealed class NotificationParameters
    {
        public readonly string Title;
        public readonly string Message;
        public readonly Bitmap Icon;
        public readonly Color TextColor;

        public NotificationParameters(
            string title,
            string message,
            Bitmap icon,
            Color textColor)
        {
            Title = title;
            Message = message;
            Icon = icon;
            TextColor = textColor;
        }
    }
}
