/*
 * Turns the server's decoration DTO into a WidgetsDecorationsModel holding one array per widget
 * kind: boosts, coins, credits and power-ups. Each per-widget section is walked decoration by
 * decoration. A decoration with a blank asset falls back to a built-in path for known types. One
 * that still has no asset is reported to the error handler and dropped, so the rest of the
 * conversion goes on. Data payloads become WidgetDecorationDataModel instances, and "storeSale"
 * gets a default background.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.TopPanel.Widgets.Decorations.Common.Communication;
using BB.Features.TopPanel.Widgets.Decorations.Common.Models;
using BB.MonosyneExt;
using Core.Utils;


namespace BB.Features.TopPanel.Widgets.Decorations.Common.Converters
{
    internal class WidgetsDecorationsConverter : IWidgetsDecorationsConverter
    {
        private readonly IErrorHandler _errorHandler;

        public WidgetsDecorationsConverter(IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }
        
        /// <summary>
        /// Each of the four sections is converted on its own, so a missing section empties only
        /// that widget's array; dto itself is dereferenced without a check.
        /// </summary>
        public WidgetsDecorationsModel Convert(WidgetsDecorationsDto dto)
        {
            return new WidgetsDecorationsModel(
                ConvertWidgetDecorations(dto.boosts),
                ConvertWidgetDecorations(dto.coins),
                ConvertWidgetDecorations(dto.credits),
                ConvertWidgetDecorations(dto.powerUps));
        }

        private WidgetDecorationModel[] ConvertWidgetDecorations(WidgetDecorationsDto dto)
        {
            // A missing section means "no decorations" rather than an error, and the shared empty
            // array avoids allocating.
            if (dto == null)
            {
                return Array<WidgetDecorationModel>.Empty;
            }
            
            // The capacity is an upper bound, because decorations without an asset are skipped and
            // the result can be shorter.
            var widgetDecorations = new List<WidgetDecorationModel>(dto.decorations.Length);

            foreach (var decorationDto in dto.decorations)
            {
                if (TryCreateWidgetDecorationModel(decorationDto, out var widgetDecorationModel))
                {
                    widgetDecorations.Add(widgetDecorationModel);
                }
            }

            return widgetDecorations.ToArray();
        }

        /// <summary>
        /// Returns false with model left null when no asset can be found, and the caller then skips
        /// just that entry.
        /// </summary>
        private bool TryCreateWidgetDecorationModel(WidgetDecorationDto dto, out WidgetDecorationModel model)
        {
            model = null;

            var asset = dto.asset;
			
            // An asset sent by the server takes precedence; only a null or empty one falls back to
            // the type table.
            if (string.IsNullOrEmpty(asset))
            {
                asset = GetAssetByType(dto.type);
            }

            // Reached when the server sent no asset and the type is not in GetAssetByType, for
            // example an unlisted type that maps to string.Empty.
            if (string.IsNullOrEmpty(asset))
            {
                _errorHandler.Handle(new ReportableError(
                    100902,
                    $"Top widget decoration type {dto.type} has no asset. The widget won't be created."));
				
                return false;
            }

            model = new WidgetDecorationModel(dto.type, asset, ToDataModel(dto.type, dto.data));

            return true;
        }

        /// <summary>
        /// Any other type, including null, maps to string.Empty, which the caller treats as "no
        /// asset".
        /// </summary>
        private static string GetAssetByType(string type)
        {
            switch (type)
            {
                case "storeSale": return "dynamic/hud/top_badges/sale";
                case "freebie": return "dynamic/hud/top_badges/freebie";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// A null payload yields the shared Empty model: no timer, an end of DateTime.MinValue and
        /// an empty background, so the decoration shows no background and stays valid.
        /// </summary>
        private static WidgetDecorationDataModel ToDataModel(string type, WidgetDecorationDataDto dto)
        {
            if (dto == null)
            {
                return WidgetDecorationDataModel.Empty;
            }

            var backgroundState = dto.backgroundState;
            
            // Only "storeSale" gets the default "sale" background; other types with no state keep
            // an empty one, so their HasBackground is false.
            if (string.IsNullOrEmpty(backgroundState) && type == "storeSale")
            {
                backgroundState = "sale";
            }
            
            // The end date is converted with the ToServerAdjustedDateTime extension against
            // ServerTime.Now before it is stored.
            return new WidgetDecorationDataModel(dto.dateEnd.ToServerAdjustedDateTime(ServerTime.Now), dto.showTimer, backgroundState);
        }
    }
}
