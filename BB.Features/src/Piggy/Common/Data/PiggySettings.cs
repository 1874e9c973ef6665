/*
 * Reads piggy settings from dynamic config once, at construction, with fallbacks for missing keys,
 * and keeps in-memory counters of tooltip showings. BFF tooltip showings are counted per city, and
 * each city starts from the configured default the first time it is asked about. The widget
 * tooltip delay is taken from a configured list, indexed by how many widget tooltips have been
 * reported shown.
 */
namespace BB.Features.Piggy.Common.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using global::DynamicConfig;
    using Monosyne.Utils;

    /// <inheritdoc />
    internal class PiggySettings : IPiggySettings
    {
        /// <summary>
        /// Filled lazily by CheckCounterInit, so a city appears here only after it has first been
        /// checked or redeemed.
        /// </summary>
        private readonly Dictionary<int, int> _bffTooltipShowingsCounter = new Dictionary<int, int>();

        private readonly int _defaultBffTooltipShowingsCount;
        private readonly IReadOnlyList<int> _widgetTooltipDelays;

        private int _widgetTooltipShowingsCount;

        public PiggySettings(IDynamicConfig dynamicConfig)
        {
            // A missing key counts as disabled.
            IsConfigEnabled = dynamicConfig.TryGet<bool>("piggy:enabled", out var enabled) && enabled;
            _defaultBffTooltipShowingsCount = dynamicConfig.TryGet<int>("piggy:bff_tooltip_showing_count", out var c)
                ? c
                : 0;

            // The config returns boxed objects, and Cast<int> unboxes them, so each element must
            // be a boxed int or the cast throws InvalidCastException.
            DisabledInCities = dynamicConfig.TryGet<List<object>>("piggy:disabled_in_cities", out var disabled)
                ? disabled.Cast<int>().ToArray()
                : Core.Utils.Array<int>.Empty;

            if (dynamicConfig.TryGet<List<object>>("piggy:non_mobile_tooltip_delays_ms", out var delays) &&
                delays.Count > 0)
            {
                _widgetTooltipDelays = delays.Cast<int>().ToArray();
            }
            else
            {
                // A missing or empty list falls back to a single zero delay, so GetWidgetDelay
                // always has an element to return.
                _widgetTooltipDelays = new[] { 0 };
            }

            TooltipTimeout = dynamicConfig.Get<int>("piggy:mobile_tooltip_timeout_ms");
        }

        /// <inheritdoc />
        public bool IsConfigEnabled { get; }

        /// <inheritdoc />
        public IReadOnlyList<int> DisabledInCities { get; }

        /// <inheritdoc />
        public int TooltipTimeout { get; }


        /// <inheritdoc />
        public bool CanShowBffTooltip(int cityId)
        {
            // For example, with a default of 2, the first call for city 7 seeds the counter with 2
            // and returns true, and after two redeems it returns false.
            CheckCounterInit(cityId);
            return _bffTooltipShowingsCounter[cityId] > 0;
        }

        /// <inheritdoc />
        public void RedeemBffTooltipShowing(int cityId)
        {
            CheckCounterInit(cityId);
            // The counter is not floored, so redeeming without checking first can drive it below
            // zero.
            _bffTooltipShowingsCounter[cityId]--;
        }

        private void CheckCounterInit(int cityId)
        {
            if (!_bffTooltipShowingsCounter.ContainsKey(cityId))
            {
                _bffTooltipShowingsCounter[cityId] = _defaultBffTooltipShowingsCount;
            }
        }

        /// <inheritdoc />
        public int GetWidgetDelay()
        {
            // The clamp makes the last delay repeat once showings run past the end of the list;
            // for example, with delays [0, 5000, 10000] and a count of 5, the index becomes 2 and
            // the result is 10000.
            var index = MathHelper.Clamp(_widgetTooltipShowingsCount, 0, _widgetTooltipDelays.Count - 1);
            return _widgetTooltipDelays[index];
        }

        /// <inheritdoc />
        public void ReportWidgetTooltipShowing()
        {
            _widgetTooltipShowingsCount++;
        }
    }
}
