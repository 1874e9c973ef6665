/*
 * Holds the durations and easing curves for two overlay animations: the backdrop fade-in and the
 * spinner appearance. A private constructor builds the shared Default instance with 1000 ms for
 * both and cubic and quartic ease-in curves. The public constructor reads the same four values
 * from dynamic configuration. Curve names from config are resolved by reflection against nested
 * types of Tweeners, and any that can't be resolved fall back to the matching default curve.
 */
using System;
using System.Reflection;
using DynamicConfig;
using Monosyne;
using Monosyne.Utils;
using XLog;

namespace BB.Features.Overlays
{
    public class OverlayAnimationSettings
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(OverlayAnimationSettings));
        
        /// <summary>
        /// These defaults serve two purposes: they are the curves of Default, and they are the
        /// fallbacks when a configured curve name can't be resolved.
        /// </summary>
        public static readonly Func<float, float> DefaultFadeInInterpolationFunction = Tweeners.Cubic.EaseInOnUnitInterval;
        public static readonly Func<float, float> DefaultSpinnerAppearInterpolationFunction = Tweeners.Quart.EaseInOnUnitInterval;
        
        public readonly int FadeInDurationMs;
        public readonly int SpinnerAppearDurationMs;
        public readonly Func<float, float> FadeInInterpolationFunction;
        public readonly Func<float, float> SpinnerAppearInterpolationFunction;
        
        public static readonly OverlayAnimationSettings Default = new OverlayAnimationSettings();

        private OverlayAnimationSettings()
        {
            FadeInDurationMs = 1000;
            SpinnerAppearDurationMs = 1000;
            FadeInInterpolationFunction = DefaultFadeInInterpolationFunction;
            SpinnerAppearInterpolationFunction = DefaultSpinnerAppearInterpolationFunction;
        }

        public OverlayAnimationSettings(IDynamicConfig dynamicConfig)
        {
            // The durations are read straight from config with no fallback of their own, unlike
            // the curve names below.
            FadeInDurationMs = dynamicConfig.Get<int>("spinner:fadein_duration_ms");
            SpinnerAppearDurationMs = dynamicConfig.Get<int>("spinner:spinner_appear_duration_ms");

            var fadeInFuncName = dynamicConfig.Get<string>("spinner:fadein_interpolate_func");
            var spinnerAppearFuncName = dynamicConfig.Get<string>("spinner:spinner_appear_interpolate_func");

            FadeInInterpolationFunction = GetFunction(fadeInFuncName, DefaultFadeInInterpolationFunction);
            SpinnerAppearInterpolationFunction = GetFunction(spinnerAppearFuncName, DefaultSpinnerAppearInterpolationFunction);
        }

        /// <summary>
        /// Splits a name such as "Quart.EaseIn" at its last dot into a nested type name ("Quart")
        /// and a method stem ("EaseIn"). It then looks up the public method "EaseInOnUnitInterval"
        /// on that nested type, taking one float, and binds it as a Func&lt;float, float&gt;.
        /// </summary>
        private static Func<float, float> GetFunction(string funcName, Func<float, float> defaultFallback)
        {
            var tweenersType = typeof(Tweeners);

            // Every failure ends in the catch and returns the fallback. A null name fails at
            // LastIndexOf. A name with no dot gives index -1, so Substring throws. An unknown
            // nested type or method yields null and fails on the next call.
            try
            {
                var splitIndex = funcName.LastIndexOf('.');
                var tweenerName = funcName.Substring(0, splitIndex);
                var funcNameOnly = funcName.Substring(splitIndex + 1);
                var resource = tweenersType.GetTypeInfo().GetDeclaredNestedType(tweenerName).AsType()
                    .GetRuntimeMethod($"{funcNameOnly}OnUnitInterval", new Type[] {typeof(float)});

                return (Func<float, float>)resource.CreateDelegate(typeof(Func<float, float>));
            }
            catch (Exception exception)
            {
                Log.Error($"Coulnd't find overlay interpolate function: {funcName}", exception);
                return defaultFallback;
            }
        }
    }
}
