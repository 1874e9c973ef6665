/*
 * Wraps one background group container from the machine scene. The constructor looks up its
 * optional child nodes by id once and builds sub-views only for the nodes it finds, so callers
 * must allow for pieces that are absent. Show and Hide move the container to its on or off state
 * and then raise Shown or Hidden, which MachineView forwards. Cover and uncover build a banner
 * state name from a mode tag and return that transition's task, or a completed task when there is
 * no such banner.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using System;
using System.Threading.Tasks;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views;

namespace BB.Slots.Common.Views
{
    internal class BackgroundGroupView : IBackgroundGroupView
    {
        /// <summary>
        /// Null when the container has no play_mode child, and every promo and banner call checks
        /// it first; the levels control taken from it is passed to the personal progressive view
        /// and stays null in that case.
        /// </summary>
        private readonly ControlNode _playModeControl;
        private readonly IControlComponentHolder _playModeLevelControl;
        
        public BackgroundGroupView(int id, ControlNode container)
        {
            Id = id;
            Container = container;

            BottomUiContainer = Container.FindById<ContainerNode>("ui_bottom");

            var playModeControl = Container.FindById<ControlNode>("play_mode");

            if (playModeControl != null)
            {
                _playModeControl = playModeControl;
                _playModeLevelControl = playModeControl.FindById<IControlComponentHolder>("levels");
            }

            var staticRender = Container.FindById<ControlNode>("static_render");

            var personalProgressiveContainer = Container.FindById<ContainerNode>("progress_cont");
            // A missing progress_cont yields the empty view, so this property is never null, while
            // ProgressiveJackpot and JackpotsV2View stay null when their containers are absent.
            PersonalProgressiveView = personalProgressiveContainer == null
                ? new EmptyPersonalProgressiveView()
                : new PersonalProgressiveView(personalProgressiveContainer, _playModeLevelControl);

            var progressiveJackpotContainer = Container.FindById<ContainerNode>("jackpot_cont");
            if (progressiveJackpotContainer != null)
                ProgressiveJackpot = new ProgressiveJackpotView(progressiveJackpotContainer);

            var newJackpotContainer = Container.FindById<ContainerNode>("newjackpot_cont");
            if (newJackpotContainer != null)
                JackpotsV2View = new JackpotsV2View(newJackpotContainer);

            // Each lookup may return null, and the results are passed on exactly as found.
            ApparatusNodes = new ApparatusNodes(
                Container.FindById<ContainerNode>("anim_render"),
                Container.FindById<ControlNode>("anim_layer"),
                Container.FindById<ContainerNode>("shadow_render"),
                Container.FindById<ControlNode>("shadow_layer"),
                Container.FindById<ContainerNode>("anticipator_bg_render"),
                Container.FindById<ContainerNode>("anticipator_over_render"),
                staticRender);
        }
        
        public int Id { get; }
        
        public ControlNode Container { get; }
        
        public ContainerNode BottomUiContainer { get; }
        
        public IApparatusNodes ApparatusNodes { get; }

        public IPersonalProgressiveView PersonalProgressiveView { get; }
        public bool HasProgressiveJackpot => ProgressiveJackpot != null;
        public IProgressiveJackpotView ProgressiveJackpot { get; }

        public IJackpotsV2View JackpotsV2View { get; }

        /// <summary>
        /// Both events start with a no-op handler, so raising them with no subscribers does not
        /// throw.
        /// </summary>
        public event Action Shown = () => {};
        public event Action Hidden = () => {};

        public void Show()
        {
            Container.ToState("on");
            Shown();
        }

        public void Hide()
        {
            Container.ToState("off");
            Hidden();
        }
        
        /// <summary>
        /// Promo controls get a state named after the enum's integer value, for example a promo
        /// type whose value is 2 gives type_2; a missing state is tolerated by ToStateSafe. With
        /// tag bonus, the banner state asked for is bonus_show.
        /// </summary>
        public Task CoverReelsForModeAsync(string playModeTag, PromotionType promoType)
        {
            if (_playModeControl != null && promoType != PromotionType.None)
            {
                foreach (var promoControl in _playModeControl.FindAllById<IControlComponentHolder>("promo"))
                    promoControl.ToStateSafe($"type_{ (int)promoType }");
            }
            
            // The banner toggles even when promoType is None; only the promo badge step is
            // skipped.
            return ToggleModeBannerAsync(playModeTag + "_show");
        }

        public Task UncoverReelsForModeAsync(string playModeTag)
        {
            return ToggleModeBannerAsync(playModeTag + "_hide");
        }

        public void Dispose()
        {
            // Only the progressive jackpot view is disposed here.
            ProgressiveJackpot?.DisposeIfNotNull();
        }

        private Task ToggleModeBannerAsync(string stateName)
        {
            // Checking HasState first means a mode with no banner state resolves at once instead
            // of failing the transition.
            if (_playModeControl != null && _playModeControl.HasState(stateName))
                return _playModeControl.ToStateAsync(stateName);

            return Core.Utils.TaskUtils.CompletedTask;
        }
    }
}
