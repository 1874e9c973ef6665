/*
 * Drives the lights-on mini game scene. When built, it finds the item nodes, lamp icons, lamp
 * buttons, timer, start text and sound players by id. SetLightsStates marks the icons as normal or
 * promo lights up front. PlaySelectLampAnimationAsync attaches the reward views and the item
 * animation to the picked item, then runs either the normal pick or the super pick sequence. The
 * _picks counter is shared by both pick paths, so successive picks light successive icons
 * whichever lamp was chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Content;
using BB.Assets;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Pick;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Features.Utils;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.LightsOn.MiniGame.Views
{
    internal class LightsOnMiniGameView : BingoMiniGameViewBase, ILightsOnMiniGameView
    {
        private const int ShowDuration = 350;
        private const string TimerId = "timer_states";
        private const string StartTextId = "start_text";

        private const string ItemsFormat = "item_{0}";
        private const string LampsFormat = "lamp_{0}";
        private const string RewardsFormat = "reward_{0}";
        private const string LampIconsFormat = "icon_{0}";
        
        private const string PickState = "pick";
        private const string PickPromoState = "pick_promo";

        private const string OnState = "on";
        private const string OnPromoState = "on_promo";

        //lamp icons states,
        private const string LightState = "light";
        private const string PromoState = "promo";
        private const string LightPickState = "light_pick";
        private const string PromoPickState = "promo_pick";

        private const string PlayState = "play";

        private const string SoundTimerId = "sound_timer";
        private const string SoundPickId = "sound_pick";
        private const string SoundPickPromoId = "sound_pick_promo";
        private const string SoundItemAppearId = "sound_appear";

        /// <summary>
        /// Items and lamp buttons are matched by position, so item_i holds the rewards and
        /// animation for lamp_i, while icons are used in pick order.
        /// </summary>
        private readonly ControlNode[] _items;
        private readonly ControlNode[] _icons;
        private readonly ITimerComponent _timer;

        private readonly IControlComponentHolder _startText;
        
        private readonly SoundPlayerNode _timerSound;
        private readonly SoundPlayerNode _pickSound;
        private readonly SoundPlayerNode _pickPromoSound;
        private readonly SoundPlayerNode _itemAppearSound;
        
        private readonly int _timerSecondStatesCount;

        /// <summary>
        /// Number of picks animated so far; each pick path reads it as the icon index and then
        /// increments it.
        /// </summary>
        private int _picks;

        public LightsOnMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode.WrapByStateDependsOnAspectRatioNode("minigame", "minigame_screen", true), contentManager)
        {
            _items = rootNode.FindByIndexFormat<ControlNode>(ItemsFormat).ToArray();
            _icons = rootNode.FindByIndexFormat<ControlNode>(LampIconsFormat).ToArray();
            // Each lamp button's position in the lamp_{0} lookup becomes its selection index, the
            // same index later used into _items.
            SelectionItems = rootNode.FindByIndexFormat<ButtonNode>(LampsFormat).Select((b, index) => new ItemSelection(index, b)).ToArray();
            
            _timer = new TimerComponent(rootNode.FindById<IControlComponentHolder>(TimerId));
            _startText = rootNode.FindById<IControlComponentHolder>(StartTextId);

            _timerSound = rootNode.FindById(SoundTimerId).FindByType<SoundPlayerNode>().First();
            _pickSound = rootNode.FindById(SoundPickId).FindByType<SoundPlayerNode>().First();
            _pickPromoSound = rootNode.FindById(SoundPickPromoId).FindByType<SoundPlayerNode>().First();
            _itemAppearSound = rootNode.FindById(SoundItemAppearId).FindByType<SoundPlayerNode>().First();

            // The timer component reports the duration and, through the out parameter, the count
            // of per-second states that the warning countdown reuses.
            TimerDurationMs = _timer.GetTimerDurationMs(out _timerSecondStatesCount);
        }

        public ItemSelection[] SelectionItems { get; }
        
        public float TimerDurationMs { get; }

        public override Task ShowAnimatedAsync()
        {
            // The start text plays whenever the view shows, and again on the time warning.
            ShowPickNotification();

            return Content.StartActionAsync(new FadeInAction(Content, ShowDuration), FramePulse);
        }

        public override Task HideAnimatedAsync()
        {
            // Hiding has no animation; the task is already complete.
            return Task.CompletedTask;
        }

        public async Task ShowTimeWarningAsync(CancellationToken token)
        {
            ShowPickNotification();

            await _timer.ShowTimerAsync();
            // The timer sound starts after the timer appears and is stopped once the countdown
            // task returns.
            _timerSound.Play();

            await _timer.StartTimerAsync(token, _timerSecondStatesCount);

            _timerSound.Stop();
        }
        
        public Task PlaySelectLampAnimationAsync(int index, bool isSuperItem, ILightsOnItemAnimationView itemAnimView, List<IContentView> rewards)
        {
            for (var i = 0; i < rewards.Count; i++)
            {
                // Reward i goes into placeholder reward_i of the picked item, so the item needs as
                // many placeholders as rewards passed in.
                _items[index].FindById<ContainerNode>(string.Format(RewardsFormat, i)).AddChild(rewards[i]);
            }
            // The animation view is added after the rewards, as a later child of the item.
            _items[index].AddChild((IContentView) itemAnimView);

            if (isSuperItem == false)
            {
                return PlayPickAnimationAsync(index, itemAnimView);
            }
            else
            {
                return PlayPickSuperAnimationAsync(index, itemAnimView);
            }
        }

        private void ShowPickNotification()
        {
            _startText.ToState(PlayState);
        }

        public void SetLightsStates(int lightsCount, int superLightCount)
        {
            int i = 0;

            // i carries on from the first loop: with 5 icons, 3 lights and 1 super light, icons 0
            // to 2 get light, icon 3 gets promo and icon 4 is left as it was; both bounds stop at
            // the icon count.
            for (; i < Math.Min(lightsCount, _icons.Length); i++)
            {
                _icons[i].ToState(LightState);
            }

            for (; i < Math.Min(lightsCount + superLightCount, _icons.Length); i++)
            {
                _icons[i].ToState(PromoState);
            }
        }

        private Task PlayPickAnimationAsync(int index, ILightsOnItemAnimationView itemAnimView)
        {
            var button = SelectionItems.First(i => i.Index == index).Button;
            
            // Post-increment means the first pick uses icon 0 and the second icon 1, and Math.Min
            // keeps the index at most _items.Length - 1.
            _icons[Math.Min(_picks++, _items.Length - 1)].ToState(LightPickState);
            button.ToState(OnState);

            itemAnimView.Pick();

            // Stop before Play restarts the sound if an earlier pick is still playing it.
            _pickSound.Stop();
            _pickSound.Play();
            
            _itemAppearSound.Stop();
            _itemAppearSound.Play();
            
            // Only the item state change is awaited; the icon, button and animation changes above
            // take effect at once.
            return _items[index].ToStateAsync(PickState);
        }

        private Task PlayPickSuperAnimationAsync(int index, ILightsOnItemAnimationView itemAnimView)
        {
            var button = SelectionItems.First(i => i.Index == index).Button;
            
            // Parallel starts the instant icon, button and sound changes together with two waiting
            // branches: the item's promo pick state, and the animation's promo pick followed by a
            // second appear sound.
            return Content.StartActionAsync(
                new Parallel(
                 new FuncIntervalAction(() => _icons[Math.Min(_picks++, _items.Length - 1)].ToState(PromoPickState), true),
                 new FuncIntervalAction(() => button.ToState(OnPromoState), true),

                 new FuncIntervalAction(() =>
                 {    
                     _pickPromoSound.Stop();
                     _pickPromoSound.Play();
                 }, true),

                 new FuncIntervalAction(() =>
                 {
                     _itemAppearSound.Stop();
                     _itemAppearSound.Play();
                 }, true),

                 new SequenceInterval(
                     itemAnimView.PickPromoAction(),
                     new FuncIntervalAction(() =>
                     {
                         // The appear sound plays again once the animation has reached its promo
                         // pick state.
                         _itemAppearSound.Stop();
                         _itemAppearSound.Play();
                     }, true)),

                 _items[index].ChangeStateAndWait(PickPromoState)
                ), FramePulse);
        }
    }
}
