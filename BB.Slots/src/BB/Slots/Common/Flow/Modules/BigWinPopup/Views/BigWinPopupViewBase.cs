/*
 * Shared base for big win popup views: it wires the close handler and the checkbox sound, fills in
 * the win amount and type, and closes with whether the player chose to share.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Feed.Model;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Linq;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Views
{
    internal abstract class BigWinPopupViewBase : Popup<bool>, IBigWinPopupView
    {
        private readonly IControlComponentHolder _rootControl;

        protected BigWinPopupViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, ICommonSounds commonSounds) : base(rootNode, contentManager)
        {
            // ShareCheckbox and ContinueButton are read in this constructor, so the derived
            // InitializeComponents must have bound them by this point.
            IgnoreBackButton();
            // First() throws if the scene has no control component holder.
            _rootControl = rootNode.FindByType<IControlComponentHolder>().First();
            ShareCheckbox.Clicked += commonSounds.PlayCheckBoxSound;
            ContinueButton.Clicked += ClosePopup;
        }

        /// <summary>
        /// The popup result is true only when the share checkbox is both visible and checked.
        /// </summary>
        private void ClosePopup() => DoClose(ShareCheckbox.Visible && ShareCheckbox.Checked);

        public IBigWinPopupView WithParams(long winAmount, BigWinType winType, bool isShareAvailable)
        {
            if (isShareAvailable)
            {
                ShowWithSharingAction();
            }

            AwardsText.ChangeText(winAmount.ToCommaSeparatedString(), null);
            // Selects the scene state from the type's numeric value, so a type whose value is 2
            // goes to state win_2.
            _rootControl.ToState($"win_{(int)winType}");
            return this;
        }

        protected abstract CheckBoxNode ShareCheckbox { get; }
        protected abstract AbstractButtonNode ContinueButton { get; }
        protected abstract AbstractTextRendererNode AwardsText { get; }
        protected abstract System.Action ShowWithSharingAction { get; }
    }
}
