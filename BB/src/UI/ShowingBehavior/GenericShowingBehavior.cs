/*
 * Showing behaviour that holds a full set of scale, fade, move and snapshot settings, each filled
 * from the ShowingBehaviorHelper defaults, plus option flags for showing and hiding. ConfigureShow
 * and ConfigureHide only forward the builder, container and content to the protected OnBuildShow
 * and OnBuildHide hooks. Both hooks are empty here, so this class adds no steps to the builder by
 * itself; a subclass overrides them and reads the settings while building. Every setting is a
 * mutable property, so callers can replace any of them after construction and before the builder
 * runs.
 */
using BB.Assets;
using BB.UI.ShowingBehavior.Settings;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.UI.ShowingBehavior
{
    public class GenericShowingBehavior : IShowingBehavior
    {
        #region CONSTRUCTORS

        public GenericShowingBehavior()
        {
            ScalableSettings = ShowingBehaviorHelper.DefaultScalableSettings;
            ScaleInSettings = ShowingBehaviorHelper.DefaultScaleInSettings;
            ScaleOutSettings = ShowingBehaviorHelper.DefaultScaleOutSettings;

            FadeSettings = ShowingBehaviorHelper.DefaultFadeSettings;
            FadeInSettings = ShowingBehaviorHelper.DefaultFadeInSettings;
            FadeOutSettings = ShowingBehaviorHelper.DefaultFadeOutSettings;

            MoveInSettings = ShowingBehaviorHelper.DefaultMoveInSettings;
            SnapshotSettings = ShowingBehaviorHelper.DefaultSnapshotSettings;
            MoveOutSettings = ShowingBehaviorHelper.DefaultMoveOutSettings;

            // Showing asks for cancel-on-tap-outside by default, while hiding carries no options;
            // CancelOnTapOutsideSettings is not assigned here and keeps its default value until a
            // caller sets it.
            ShowOptions = ShowingBehaviorOptions.None | ShowingBehaviorOptions.CancelOnTapOutside;
            HideOptions = ShowingBehaviorOptions.None;
        }
        #endregion

        public ScalableSettings ScalableSettings { get; set; }

        public ScaleSettings ScaleInSettings { get; set; }

        public ScaleSettings ScaleOutSettings { get; set; }

        public FadeSettings FadeSettings { get; set; }

        public FadeAnimationSettings FadeInSettings { get; set; }

        public FadeAnimationSettings FadeOutSettings { get; set; }

        public MoveSettings MoveInSettings { get; set; }

        public SnapshotSettings SnapshotSettings { get; set; }

        public MoveSettings MoveOutSettings { get; set; }

        public CancelOnTapOutsideSettings CancelOnTapOutsideSettings { get; set; }

        public ShowingBehaviorOptions ShowOptions { get; set; }

        public ShowingBehaviorOptions HideOptions { get; set; }

        /// <summary>
        /// Both public entry points do nothing but call the matching hook, so all show and hide
        /// logic lives in overrides.
        /// </summary>
        public void ConfigureShow (ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            OnBuildShow(builder, view, child);
        }

        public void ConfigureHide (ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            OnBuildHide(builder, view, child);
        }

        /// <summary>
        /// An override adds show steps to the builder; left empty, showing gets no extra steps from
        /// this behaviour.
        /// </summary>
        protected virtual void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child) { }

        protected virtual void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child) { }
    }
}
