/*
 * Spins a wheel node and stops it on a chosen sector. StartAsync waits the start delay, merges
 * Parameters with the animation's default options and runs a WheelRotationAnimation. StopAsync
 * picks a random angle strictly inside the winner sector, brakes onto it and, if asked, animates a
 * jump to the sector's middle. StartAsync must finish before StopAsync, which uses the animation
 * and parameters it stores. Subclasses can hook per-frame updates and ticker resets.
 */
namespace BB.Features.Utils.Wheel;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;

public class WheelRotationExecutor : IWheelRotationExecutor
{
    private readonly AbstractNode _rotatable;
    private readonly IFramePulse _framePulse;
    private readonly Random        _random;

    private WheelRotationAnimation? _wheelRotationAnimation;
    /// <summary>
    /// Set by StartAsync and read by StopAsync and JumpToMiddleAsync.
    /// </summary>
    protected Parameters RotationParameters;

    public WheelRotationExecutor(AbstractNode rotatable, IFramePulse framePulse, Random random)
    {
        _rotatable = rotatable;
        _framePulse = framePulse;
        _random = random;
    }

    protected virtual void OnRotationUpdate(float angle, float velocity, float timeUntilStop)
    {
    }

    protected virtual void ResetTicker()
    {
    }

    public virtual async Task RotateAsync(Parameters @params)
    {
        await StartAsync(@params);
        // No winner is passed here, so the WinnerSectorId already in the parameters is used.
        await StopAsync(brakingFullCircleCount: 2);
    }

    public async Task StartAsync(Parameters parameters)
    {
        RotationParameters = parameters;
        await GameTimer.Wait(RotationParameters.StartDelayMs, _framePulse);

        var defaultOptions = WheelRotationAnimation.Options.Default;
        // Each null parameter falls back to the matching default option.
        WheelRotationAnimation.Options options = new()
        {
            MinTotalRotationDuration = RotationParameters.MinTotalRotationDuration ?? defaultOptions.MinTotalRotationDuration,
            StopDelay = RotationParameters.StopDelay ?? defaultOptions.StopDelay,
            AccelerationDuration = RotationParameters.AccelerationDuration ?? defaultOptions.AccelerationDuration,
            AccelerationEasing = RotationParameters.AccelerationEasing ?? defaultOptions.AccelerationEasing,
            MaxVelocity = RotationParameters.MaxVelocity ?? defaultOptions.MaxVelocity,
            BrakingEasing = RotationParameters.BrakingEasing ?? defaultOptions.BrakingEasing,
            JumpToMiddleEasing = RotationParameters.JumpToMiddleEasing ?? defaultOptions.JumpToMiddleEasing
        };

        _wheelRotationAnimation = new WheelRotationAnimation(_rotatable, _framePulse, options);
        _wheelRotationAnimation.WheelUpdate += OnRotationUpdate;
        _wheelRotationAnimation.Run();
    }

    public virtual async Task StopAsync(int? winnerSectorId = null, int brakingFullCircleCount = 2)
    {
        if (winnerSectorId.HasValue)
        {
            // Overrides the sector given at start, so the winner can be decided while the wheel is
            // already spinning.
            RotationParameters.WinnerSectorId = winnerSectorId.Value;
        }

        var stopAngle = CalculateStopAngle(RotationParameters);
        await _wheelRotationAnimation.StopAsync(stopAngle, brakingFullCircleCount);
        if (RotationParameters.JumpToMiddle)
        {
            await JumpToMiddleAsync(stopAngle, RotationParameters.SectorsAngles, RotationParameters.JumpDurationMs);
        }

        // The handler is detached only after braking and any jump finish, so subclasses get
        // updates throughout.
        _wheelRotationAnimation.WheelUpdate -= OnRotationUpdate;
    }

    protected virtual async Task JumpToMiddleAsync(int stopAngle, IReadOnlyList<int> sectorAngles, int jumpDuration)
    {
        // Boundaries are scanned from the last pair backwards, with startAngle and nextAngle
        // bounding one sector at each step.
        var startAngle = sectorAngles[sectorAngles.Count - 1];
        foreach (var nextAngle in sectorAngles.Reverse().Skip(1))
        {
            // Bounds are inclusive and order-independent, so when stopAngle sits on a shared
            // boundary, the first sector found in reverse order wins.
            if (stopAngle <= Math.Max(nextAngle, startAngle) && stopAngle >= Math.Min(nextAngle, startAngle))
            {
                ResetTicker();
                
                var middleAngle = (nextAngle + startAngle) / 2f;

                float from, to;
                // Example: bounds 30 and 90 give a middle of 60. A stop angle of 40 animates
                // 40→60, while 75 animates −285→−300, the same positions shifted by a full turn.
                if (stopAngle < middleAngle)
                {
                    from = stopAngle;
                    to   = middleAngle;
                }
                else
                {
                    from = stopAngle - 360;
                    to   = middleAngle - 360;
                }

                Animator animator = new(_framePulse);
                animator.LinearInterpolation(jumpDuration, 
                    from, 
                    to, 
                    (angle) => _rotatable.TransformModel.Angle = angle, 
                    RotationParameters.JumpToMiddleEasing);
                animator.Start();
                // Waits as long as the animation lasts, so the task completes once the jump has
                // played.
                await GameTimer.Wait(jumpDuration, _framePulse);
                
                return;
            }

            startAngle = nextAngle;
        }
    }

    /// <summary>
    /// Requires SectorsAngles to hold one more entry than there are sectors, with sector i spanning
    /// entries i and i+1.
    /// </summary>
    protected virtual int CalculateStopAngle(Parameters parameters)
    {
        var winnerSectorAngle = parameters.SectorsAngles[parameters.WinnerSectorId];
        var nextSectorAngle = parameters.SectorsAngles[parameters.WinnerSectorId + 1];

        int startAngle, endAngle;
        if (nextSectorAngle < winnerSectorAngle)
        {
            startAngle = nextSectorAngle;
            endAngle = winnerSectorAngle;
        }
        else
        {
            startAngle = winnerSectorAngle;
            endAngle = nextSectorAngle;
        }

        // Random.Next excludes the upper bound, so the result lies strictly between the
        // boundaries; for example, 30 and 90 give 31 to 89. Boundaries must differ by at least 1,
        // or Random.Next throws.
        return _random.Next(startAngle + 1, endAngle);
    }

    public class Parameters
    {
        public float? AccelerationDuration;
        public float? MinTotalRotationDuration;
        /// <summary>
        /// JumpDurationMs defaults to 500 ms. The nullable timing fields and the easings stay null
        /// until set, which lets StartAsync use the defaults.
        /// </summary>
        public int JumpDurationMs = 500;
        public float? MaxVelocity;
        public int[] SectorsAngles;
        public int WinnerSectorId;
        public int StartDelayMs;
        public float? StopDelay;
        public bool JumpToMiddle;

        public Func<float, float> AccelerationEasing;
        public Func<float, float> BrakingEasing;
        public Func<float, float> JumpToMiddleEasing;
    }
}
