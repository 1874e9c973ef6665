/*
 * Turns the cross-out fields of a ComponentDataDto into a CrossOutModel and falls back instead of
 * failing. A strategy of None returns Empty without reading the color or thickness. A color or
 * thickness that fails to parse logs a warning and returns Default.
 */
using System.Globalization;
using BB.Features.FeaturedSystem.Components.Model;
using BB.MonosyneExt;

namespace BB.Features.FeaturedSystem.Dto
{
    public static class ComponentDataDtoExtensions
    {
        private static readonly XLog.Logger Log = FeaturedSystemFeature.GetLogger(nameof(ComponentDataDtoExtensions));

        public static CrossOutModel ToCrossOutModel(this ComponentDataDto dto)
        {
            if (dto.cross_out_strategy == (int)CrossOutStrategyType.None)
            {
                return CrossOutModel.Empty;
            }

            if (!StringExtensions.TryParseColor(dto.cross_out_color, out var crossOutColor))
            {
                Log.Warn($"CrossOutModel could not be parsed. Color has value: {dto.cross_out_color}. Default model will be used.");
                return CrossOutModel.Default;
            }

            // Uses the invariant culture so that a thickness such as "1.5" parses the same under
            // any device locale; NumberStyles.Number also accepts surrounding whitespace and
            // thousands separators.
            if (!float.TryParse(dto.cross_out_thickness, NumberStyles.Number, CultureInfo.InvariantCulture, out float crossOutThickness))
            {
                Log.Warn($"CrossOutModel could not be parsed. Thickness has value: {dto.cross_out_thickness}. Default model will be used.");
                return CrossOutModel.Default;
            }

            return new CrossOutModel((CrossOutStrategyType)dto.cross_out_strategy, crossOutColor, crossOutThickness);
        }
    }
}
