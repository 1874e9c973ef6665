/*
 * Shows a city's star count on a progress bar with a maximum of 4, and shows the key icon when the
 * progress info has an unlock milestone.
 */
using BB.Assets;
using BB.Features.Stars.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Stars.Views
{
    [SceneResource("builtin/features/city_stars_indicator", "stars_static.object")]
    public partial class StarsView : UiControl, IStarsView
    {
        public StarsView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Counts above 3 are also written as text: 5 sets the bar value to 5 and the label to "5".
        /// Counts of 3 or less leave the label unchanged.
        /// </summary>
        public void SetStars(long amount)
        {
            _progress.Numeric.Max = 4;
            _progress.Numeric.Value = amount;
            if (amount > 3)
                _additional_stars_txt.ChangeText(amount.ToString());
        }

        /// <summary>
        /// Write-only: it sends "show" or "hide" to the key node on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public bool UnlockKeyVisible
        {
            set
            {
                if (value)
                    Key_Show();
                else
                    Key_Hide();
            }
        }

        /// <summary>
        /// HasUnlockMilestone is true only when UnlockMilestone is positive, so the key is shown
        /// only for positive values.
        /// </summary>
        public void SetInfo(StarsProgressInfo info)
        {
            SetStars(info.Stars);
            UnlockKeyVisible = info.HasUnlockMilestone;
        }
    }
}
