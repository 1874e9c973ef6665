/*
 * Turns server progress amounts into a percent-filled generator bar and animates it. Progress is
 * kept in percent of the current bar size; each fill or addition first moves the stored target and
 * then animates toward it, taking longer the farther the bar moves at the configured speed. A
 * release plays the generator states, resets the bar either by draining it over the cooldown or
 * instantly, and then adopts the new bar size for later additions.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card
{
    internal class MinionsCardGeneratorUnit : IMinionsCardGeneratorUnit
    {
        private const int Percent100 = 100;
        
        private readonly IMinionsGeneratorComponent _generatorComponent;
        private readonly float _speed;
        /// <summary>
        /// Units that make a full bar; AddProgressAsync divides by it.
        /// </summary>
        private int _currentBarSize;
        /// <summary>
        /// The target percent, updated before each animation starts so back-to-back calls build on
        /// the target rather than on the displayed value. It is not clamped, so additions can push
        /// it past 100.
        /// </summary>
        private int _currentProgressInPercent;

        public MinionsCardGeneratorUnit(IMinionsGeneratorComponent generatorComponent, int barSize, float speed)
        {
            _generatorComponent = generatorComponent;
            _currentBarSize = barSize;
            _speed = speed;
            
            _generatorComponent.SetProgress(0f, Percent100);
        }

        /// <summary>
        /// The release state is started without being awaited. The new bar size takes effect only
        /// at the end, so progress added afterwards is measured against it.
        /// </summary>
        public Task ShowGeneratorReleaseAsync(bool isCoolDownActive, int coolDownLength, int newBarSize, CancellationToken token)
        {
            return new Flow(token, "GeneratorReleaseFlow")
                .WithVoid(()=> _generatorComponent.ShowReleaseGeneratorStateAsync())
                .WithTask(() => _generatorComponent.ShowDelayBarStateAsync())
                .WithTask(() => ResetProgressBarAsync(
                    isCoolDownActive,
                    coolDownLength,
                    token))
                .WithVoid(() => _currentBarSize = newBarSize)
                .Run();
        }

        /// <summary>
        /// The duration covers only the remaining distance. For example, at 70% with speed 0.1, the
        /// distance is 30 and the duration is 30 / 0.1 = 300.
        /// </summary>
        public Task FillBarToMaxAsync(CancellationToken token)
        {
            var progress = Percent100 - _currentProgressInPercent;
            var duration = CalculateDuration(progress);
            _currentProgressInPercent = Percent100;

            return AnimateProgressAsync(_generatorComponent, _currentProgressInPercent, duration, token);
        }

        /// <summary>
        /// Zero amount or zero bar size returns at once, which also avoids dividing by zero. The
        /// integer math truncates: with bar size 8 and amount 3, 3 * 100 / 8 = 37, so small steps
        /// can fall short of 100 until FillBarToMaxAsync adds the rest.
        /// </summary>
        public Task AddProgressAsync(int amount, CancellationToken token)
        {
            if (amount == 0 || _currentBarSize == 0)
            {
                return Task.CompletedTask;
            }

            var progress = amount * Percent100 / _currentBarSize;
            var duration = CalculateDuration(progress);
            _currentProgressInPercent += progress;
            
            return AnimateProgressAsync(_generatorComponent, _currentProgressInPercent, duration, token);
        }

        private static Task AnimateProgressAsync(
            IMinionsGeneratorComponent generatorComponent,
            float endValue,
            int duration,
            CancellationToken token)
        {
            return ActionUtils.StartActionAsync(
                new AnimateProgressBarValueAction(
                    generatorComponent.ProgressBar,
                    endValue,
                    duration,
                    MathHelper.LinearFloatInterpolationDelegate),
                generatorComponent.FramePulse,
                token);
        }

        /// <summary>
        /// With a cooldown, the bar drains to 0 over coolDownLength. If that is cancelled, it
        /// returns before resetting the stored percent. Without a cooldown, it resets instantly.
        /// </summary>
        private async Task ResetProgressBarAsync(bool isCoolDownActive, int coolDownLength, CancellationToken token)
        {
            if (isCoolDownActive)
            {
                _generatorComponent.ShowCooldownBarState();
                await AnimateProgressAsync(_generatorComponent, 0f, coolDownLength, token);
                if (token.IsCancellationRequested)
                {
                    return;
                }
                _generatorComponent.ShowDefaultBarState();
            }
            else
            {
                _generatorComponent.ShowFastResetBarState();
            }

            _currentProgressInPercent = 0;
            _generatorComponent.SetProgress(0f, Percent100);
        }

        /// <summary>
        /// The float result is cast to int, so fractional durations are truncated.
        /// </summary>
        private int CalculateDuration(int distance)
        {
            return (int) (distance / _speed);
        }
    }
}
