/*
 * Binds the experience widget to named nodes in its scene tree and drives it through node states.
 * Level and Stars write text and Progress sets the bar value. Add runs an ordered flow that waits
 * for the experience face, shows the gained amount and plays the add animation. ShowStarsAsync and
 * ShowExperienceAsync switch the changing icon between its experience and star faces, and
 * ShowStarsAsync first waits for the latest add flow so that the switch does not cut the flow off.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Core.Utils;
using System.Threading;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;
using static BB.MonosyneExt.Utils.ActionUtils;

namespace BB.Features.TopPanel.Widgets.Experience.Views
{
    public class ExperienceWidgetView : UiControl, IExperienceWidgetView
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event with no subscribers does not throw.
        /// </summary>
        public event Action Clicked = () =>
        {
        };
        
        private readonly ControlNode _experiencePanel;
        private readonly ControlNode _changeIcon;
        private readonly ControlNode _addXp;
        private readonly ProgressBarNode _progress;
        private readonly BitmapTextNode _starTxt;
        private readonly BitmapTextNode _xpTxt;
        private readonly BitmapTextNode _xpValue;

        /// <summary>
        /// Holds the most recently started add flow; it begins as a completed task so that
        /// ShowStarsAsync can await it before any Add has run.
        /// </summary>
        private Task _addAnimationFlow;

        public ExperienceWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _experiencePanel = _rootNode.FindByIdAndVerify<ControlNode>("experience_panel");
            var experience = _experiencePanel.FindByIdAndVerify<AbstractButtonNode>("experience");
            _changeIcon = experience.FindByIdAndVerify<ControlNode>("change_icon");
            _addXp = experience.FindByIdAndVerify<ControlNode>("add_xp");
            _progress = _changeIcon.FindByIdAndVerify<ProgressBarNode>("progress");
            _starTxt = _changeIcon.FindByIdAndVerify<BitmapTextNode>("star_txt");
            _xpTxt = _changeIcon.FindByIdAndVerify<BitmapTextNode>("xp_txt");
            _xpValue = _addXp.FindByIdAndVerify<BitmapTextNode>("xp_value");
            
            experience.Clicked += () => { Clicked(); };
            _addAnimationFlow = Task.CompletedTask;
        }

        public long Level
        {
            set => _xpTxt.SetText(value.ToString());
        }

        public long Stars
        {
            set => _starTxt.SetText(value.ToString());
        }

        public float Progress
        {
            set => _progress.Numeric.Value = value;
        }

        public void Add(long amount)
        {
            // Each call replaces the stored flow, so ShowStarsAsync awaits only the latest one.
            // The steps run in order: wait until the icon shows experience, write the amount, then
            // play the add_xp "anim" action.
            _addAnimationFlow = new Flow(CancellationToken.None, "Add")
                .WithTask(WaitForXpReadyToAddAsync)
                .WithVoid(() => _xpValue.SetText(amount.ToString()))
                .WithTask(() => _addXp.StartActionAsync("anim"))
                .Run();
        }

        public Task MoveInAsync()
        {
            return _experiencePanel.ToStateAsync("move_down");
        }

        public void MoveOut()
        {
            _experiencePanel.ToState("move_up");
        }

        public async Task ShowStarsAsync()
        {
            await _addAnimationFlow;
            await _changeIcon.WaitForStateAsync("xp_static", WaitForStateCondition.Done);
            await _changeIcon.ToStateSafeAsync("xp_out");
        }

        public async Task ShowExperienceAsync()
        {
            await _changeIcon.WaitForStateAsync("star_static", WaitForStateCondition.Done);
            await _changeIcon.ToStateAsync("star_out");
        }

        private Task WaitForXpReadyToAddAsync()
        {
            // Completes as soon as either the static or the entering experience state is done, so
            // an add can start while the icon is still moving in.
            return Task.WhenAny(
                _changeIcon.WaitForStateAsync("xp_static", WaitForStateCondition.Done),
                _changeIcon.WaitForStateAsync("xp_in", WaitForStateCondition.Done));
        }
    }
}
