/*
 * Named presets of show and hide option flags. Each property builds a new GenericShowingBehavior
 * on every access, so callers can change the one they get without affecting later callers.
 * Settings that are not assigned keep whatever GenericShowingBehavior sets them to.
 */
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.UI.ShowingBehavior
{
    public static class ShowingBehaviors
    {
        /// <summary>
        /// Snapshot, fade-in, scalable wrapper, scale-in and dismissal on tap outside; hiding keeps
        /// only the scalable wrapper.
        /// </summary>
        public static GenericShowingBehavior Default =>
            new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.Snapshot |
                              ShowingBehaviorOptions.FadeIn |
                              ShowingBehaviorOptions.Scalable |
                              ShowingBehaviorOptions.ScaleIn |
                              ShowingBehaviorOptions.CancelOnTapOutside,
                HideOptions = ShowingBehaviorOptions.Scalable
            };

        /// <summary>
        /// Default without tap-outside dismissal, with an explicit fade-in of duration 500 from 0
        /// to 1.
        /// </summary>
        public static GenericShowingBehavior Solid =>
            new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.Snapshot |
                              ShowingBehaviorOptions.FadeIn |
                              ShowingBehaviorOptions.Scalable |
                              ShowingBehaviorOptions.ScaleIn,
                HideOptions = ShowingBehaviorOptions.Scalable,
                FadeInSettings = new FadeAnimationSettings(500, 0, 1)
            };

        /// <summary>
        /// A static fade at coefficient zero with no hide options, so the content is present but
        /// not visible.
        /// </summary>
        public static GenericShowingBehavior Invisible =>
            new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.Fade,
                FadeSettings = new FadeSettings(0)
            };

        /// <summary>
        /// Invisible with a snapshot added.
        /// </summary>
        public static GenericShowingBehavior InvisibleSnapshot =>
            new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.Snapshot |
                              ShowingBehaviorOptions.Fade,
                FadeSettings = new FadeSettings(0)
            };

        /// <summary>
        /// Invisible with the scalable wrapper added.
        /// </summary>
        public static GenericShowingBehavior InvisibleScalable =>
            new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.Fade |
                              ShowingBehaviorOptions.Scalable,
                FadeSettings = new FadeSettings(0)
            };

        /// <summary>
        /// Fades and moves both in and out, on the scalable wrapper, with no snapshot.
        /// </summary>
        public static GenericShowingBehavior Move =>
            new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.FadeIn |
                              ShowingBehaviorOptions.Scalable |
                              ShowingBehaviorOptions.MoveIn,
                HideOptions = ShowingBehaviorOptions.FadeOut |
                              ShowingBehaviorOptions.Scalable |
                              ShowingBehaviorOptions.MoveOut
            };

        /// <summary>
        /// Same flags as Solid, but FadeInSettings is left unassigned.
        /// </summary>
        public static GenericShowingBehavior DefaultNoTapOutside =>
            new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.Snapshot |
                              ShowingBehaviorOptions.FadeIn |
                              ShowingBehaviorOptions.Scalable |
                              ShowingBehaviorOptions.ScaleIn,
                HideOptions = ShowingBehaviorOptions.Scalable
            };

        /// <summary>
        /// No scalable wrapper and no hide options are set.
        /// </summary>
        public static GenericShowingBehavior Unscalable =>
            new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.Snapshot |
                              ShowingBehaviorOptions.FadeIn |
                              ShowingBehaviorOptions.ScaleIn
            };

        /// <summary>
        /// Default without fade-in or tap-outside dismissal.
        /// </summary>
        public static GenericShowingBehavior NoTapOutsideNoFade =>
            new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.Snapshot |
                              ShowingBehaviorOptions.Scalable |
                              ShowingBehaviorOptions.ScaleIn,
                HideOptions = ShowingBehaviorOptions.Scalable
            };

        /// <summary>
        /// No options set; this is returned through the interface type.
        /// </summary>
        public static IShowingBehavior Null => new GenericShowingBehavior();
    }
}
