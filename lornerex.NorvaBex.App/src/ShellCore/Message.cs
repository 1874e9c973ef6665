/*
 * Builds three UI pieces: a message panel (a fixed-width label plus a wrapping content text), an
 * image icon with a red counter over it, and a set of callbacks that take a Message.
 * MessageView.Create adds the panel and its two texts to a parent through fluent setup calls, then
 * optionally binds localized text into the content. The view's Text and IsVisible pass straight
 * through to those children. BadgeIcon lays out its image and counter in its constructor, so
 * SetImage and Count work right after construction. MessageActions only stores delegates; nothing
 * here invokes them.
 */
using System;
using System.Threading.Tasks;
using 쯒;

using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

using SkiaSharp;

namespace ShellCore
{
    /// <summary>
    /// Holds an already-built container and its content text, so callers can change the text and
    /// visibility without walking the uiObject tree.
    /// </summary>
    class MessageView
    {
        public uiObject Container => container;
        readonly uiObject container;
        public uiText ContentText => contentText;
        readonly uiText contentText;

        internal MessageView(uiObject container, uiText contentText)
        {
            this.container = container;
            this.contentText = contentText;
        }

        /// <summary>
        /// Content is assigned inside the Add callback and then used with the null-forgiving
        /// operator, so this relies on the callback running during Add.
        /// </summary>
        internal static MessageView Create(uiObject parent, bbLoc? text = null)
        {
            uiText? content = null;
            uiObject container = parent.Add<uiObject>(e =>
            {
                e.Setup // 메시지
                    .Layout_Dock_Top()
                    .Width_Fit()
                    .Height_Content()
                    .Padding(5, 5, 5, 5)
                    .Border(쯨.쯬, 1f, true)
                    .BorderDash(7, 7)
                    .Rounding(7, 7, 7, 7)
                    .Margin(0, 0, 0, 0)
                    ;
                // Left-docked label, 70 wide and drawn in the border colour; its text comes from
                // Setup.Text(55), not from the text parameter.
                e.Add<uiText>(c =>
                {
                    c.Setup
                        .Layout_Dock_Left()
                        .Width(70)
                        .Height_Content()
                        .FontSize(14)
                        .FontBold()
                        .ColorForeground(쯨.쯬)
                        .Padding(5, 5, 5, 5)
                        .Text(55)
                        ;
                });
                // This is the text that the Text property and the localization binding change.
                content = e.Add<uiText>(c =>
                {
                    c.Setup
                        .Layout_Dock_Top()
                        .Width_Fit(212)
                        .Height_Content()
                        .ColorForeground(쯨.쯣)
                        .Wrap()
                        .Padding(5, 5, 5, 5)
                        ;
                });
            });
            // With no text the content stays empty until Text is set; otherwise LocBind's callback
            // writes each resolved string into the content.
            if (text != null)
                content!.LocBind(text, f => content!.Text = f);
            return new(container, content!);
        }
        public string Text
        {
            get => ContentText.Text;
            set => ContentText.Text = value;
        }
        public bool IsVisible
        {
            get => Container.IsVisible;
            set => Container.IsVisible = value;
        }
    }

    /// <summary>
    /// An 80 by 80 box with an image filling it and a count label centred on top.
    /// </summary>
    class BadgeIcon : uiObject
    {
        uiImage? image;
        uiText? badgeText;
        int count;
        string key;
        public BadgeIcon(string? name = null, uiStyle? style = null) : base(name, style)
        {
            base.Setup
                .Width(80)
                .Height(80)
                .Margin(30, 5, 5, 10) // 좌,상,우,하.
                ;

            // Default for Key, which is only stored: nothing in this class reads it.
            key = "15";

            image = base.Add<uiImage>(e => e.Setup
                .Layout_Dock_Fill()
                .Size(80, 80)
                );

            // The counter starts with Setup.Text(200) and is replaced whenever Count is set.
            badgeText = base.Add<uiText>(e => e.Setup
                .Layout_Margin(uiAlign.Center, uiAlign.Center)
                .Size_Content()
                .FontSize(13)
                .FontBold()
                .Padding(3, 15, 5, 0)
                .Rounding(80, 80, 80, 80)
                .ColorForeground(SKColors.White)
                .ColorBackground(SKColors.Red)
                .Text(200)
                .ContentAlign(uiTextAlign.Center, uiTextAlign.Center)
                );

            base.IsVisible = true;
        }
        /// <summary>
        /// The image is created in the constructor, so the null-forgiving operator holds here; only
        /// c.Bitmap is assigned to it.
        /// </summary>
        public void SetImage(RES_BITMAP c)
        {
            image!.Bitmap = c.Bitmap;
        }
        /// <summary>
        /// The setter stores the value and rewrites the label, so Count = 3 shows "3"; the getter
        /// returns the stored number, not the label text.
        /// </summary>
        public int Count
        {
            get => count;
            set
            {
                count = value;
                badgeText!.Text = count.ToString();
            }
        }
        public string Key
        {
            get => key;
            set => key = value;
        }
    }

    /// <summary>
    /// The asynchronous slots return Task so callers can await them. OnReply and OnEdit also
    /// receive a text control along with the message.
    /// </summary>
    class MessageActions
    {
        Action<Message>? onClick;
        public Action<Message>? OnClick
        {
            get => onClick;
            set => onClick = value;
        }
        Func<Message, Task>? onOpen;
        public Func<Message, Task>? OnOpen
        {
            get => onOpen;
            set => onOpen = value;
        }
        Func<Message, uiControlText, Task>? onReply;
        public Func<Message, uiControlText, Task>? OnReply
        {
            get => onReply;
            set => onReply = value;
        }
        Func<Message, Task>? onDelete;
        public Func<Message, Task>? OnDelete
        {
            get => onDelete;
            set => onDelete = value;
        }
        Func<Message, uiControlText, Task>? onEdit;
        public Func<Message, uiControlText, Task>? OnEdit
        {
            get => onEdit;
            set => onEdit = value;
        }
    }
}
