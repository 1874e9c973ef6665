/*
 * Describes how a content view is shown and hidden. It holds scale, fade, move, snapshot and
 * tap-outside settings, plus show and hide options, and two methods that configure a builder for
 * showing or hiding a child in a view.
 */
using BB.Assets;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.UI.ShowingBehavior
{
    public interface IShowingBehavior
    {
        ScalableSettings ScalableSettings { get; }
        ScaleSettings ScaleInSettings { get; }
        ScaleSettings ScaleOutSettings { get; }

        FadeSettings FadeSettings { get; }
        FadeAnimationSettings FadeInSettings { get; }
        FadeAnimationSettings FadeOutSettings { get; }

        MoveSettings MoveInSettings { get; }
        SnapshotSettings SnapshotSettings { get; }
        MoveSettings MoveOutSettings { get; }

        CancelOnTapOutsideSettings CancelOnTapOutsideSettings { get; }

        ShowingBehaviorOptions ShowOptions { get; }
        ShowingBehaviorOptions HideOptions { get; }

        /// <summary>
        /// ConfigureShow and ConfigureHide take the same arguments; they configure the builder and
        /// return nothing.
        /// </summary>
        void ConfigureShow(
            ShowingBehaviorBuilder builder,
            ContainerNode view,
            IContentView child);

        void ConfigureHide(
            ShowingBehaviorBuilder builder,
            ContainerNode view,
            IContentView child);
    }
}
