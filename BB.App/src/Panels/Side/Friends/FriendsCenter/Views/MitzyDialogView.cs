/*
 * Tooltip that shows a name and a credits-collected amount. The constructor looks up its text
 * nodes and loads a config holding the name length limit. SetName trims and shortens the name to
 * that limit, and briefly switches the title control's state around the text change. Hiding the
 * tooltip raises Close after the base hide logic.
 */
using System;
using System.Linq;

using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;

using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    internal class MitzyDialogView : OneWayTooltip, IMitzyDialogView
    {
        private readonly IControlComponentHolder _nameControl;
        private readonly IControlComponentHolder _creditsCollectedControl;
        private readonly AbstractTextRendererNode _nameText;
        private readonly AbstractTextRendererNode _creditsCollectedText;
        /// <summary>
        /// Loaded from the "mitzy_info_dialog" config. Its only value is the name length limit used
        /// by SetName.
        /// </summary>
        private readonly MitzyDialogViewConfig Config;

        #region Events

        public event Action Close = delegate { };

        #endregion

        public MitzyDialogView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
            _nameControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("user_name_title");
            _nameText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_title");
            _creditsCollectedControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("collected_credits_block");
            _creditsCollectedText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("coin_counter");
            Config = LoadConfig<MitzyDialogViewConfig>("mitzy_info_dialog");

            IgnoreWheelEvent = true;
        }

        public void SetName(string name)
        {
            // The title control is in "everyframe" for just the frame in which the new text is
            // set, then goes back to "once" on the next frame.
            _nameControl.ToState("everyframe");
            _nameText.SetText(FormatName(name, Config.NameLength), showOverflow: true);

            Game.ExecuteOnNextFrame(() => _nameControl.ToState("once"));
        }

        public void SetCreditsCollected(long amount)
        {
            _creditsCollectedControl.ToState("credits_desc");
            _creditsCollectedText.SetText(amount.ToCommaSeparatedString());
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Close is raised only after the base hide logic has run.
            Close();
        }

        protected override Rectangle GetBoundingRect() =>
            _rootNode.BoundingRect;

        /// <summary>
        /// Trims the name. If it is still over the limit, it keeps only the first
        /// whitespace-separated word. If that word is also too long, it cuts it and appends "...".
        /// Example with limit 10: "Abcdefghijklmn Op" becomes "Abcdefghijklmn" (14 characters) and
        /// then "Abcdefg...". At least three characters are always kept, so limits below 6 can give
        /// up to 6 characters.
        /// </summary>
        private static string FormatName(string name, int length)
        {
            var strippedName = name.Trim();
            if (strippedName.Length > length)
            {
                strippedName = strippedName.Split().First();
                if (strippedName.Length > length)
                    strippedName = strippedName.Substring(0, Math.Max("...".Length, length - "...".Length)) + "...";
            }

            return strippedName;
        }

        /// <summary>
        /// Filled by LoadConfig. NameLength is the character limit passed to FormatName.
        /// </summary>
        private sealed class MitzyDialogViewConfig
        {
            #region Public fields

            public int NameLength;

            #endregion
        }
    }
}
