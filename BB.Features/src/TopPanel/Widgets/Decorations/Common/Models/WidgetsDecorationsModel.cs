/*
 * Holds decorations for all four widget kinds, keyed by WidgetsSupportingDecorations, and compares
 * itself with an earlier snapshot to find which widgets changed. The comparison uses the full
 * arrays, including decorations that are no longer valid. What is handed out is filtered to the
 * currently valid ones. Lookups index the dictionary directly, so every instance needs all four
 * keys.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Utils;

namespace BB.Features.TopPanel.Widgets.Decorations.Common.Models
{
    public class WidgetsDecorationsModel
    {
        public readonly Dictionary<WidgetsSupportingDecorations, WidgetDecorationModel[]> Decorations;

        public WidgetsDecorationsModel(
            WidgetDecorationModel[] boostsDecorations,
            WidgetDecorationModel[] coinsDecorations,
            WidgetDecorationModel[] creditsDecorations,
            WidgetDecorationModel[] powerUpsDecorations)
        {
            // All four keys are always present, so the indexer lookups in the other methods cannot
            // miss.
            Decorations = new Dictionary<WidgetsSupportingDecorations, WidgetDecorationModel[]>
            {
                [WidgetsSupportingDecorations.Boosts]   = boostsDecorations,
                [WidgetsSupportingDecorations.Coins]    = coinsDecorations,
                [WidgetsSupportingDecorations.Credits]  = creditsDecorations,
                [WidgetsSupportingDecorations.Powerups] = powerUpsDecorations
            };
        }

        /// <summary>
        /// Starting snapshot: the first real data then differs for every widget that has at least
        /// one decoration, while widgets that still have none compare equal and are not reported.
        /// </summary>
        public static WidgetsDecorationsModel CreateEmptyModel()
        {
            return new WidgetsDecorationsModel(
                Array<WidgetDecorationModel>.Empty,
                Array<WidgetDecorationModel>.Empty,
                Array<WidgetDecorationModel>.Empty,
                Array<WidgetDecorationModel>.Empty);
        }
        
        /// <summary>
        /// previousDecorations must not be null. For each widget whose arrays differ, the result
        /// holds that widget's currently valid decorations; an empty list means nothing changed.
        /// </summary>
        public List<WidgetDecorationsModel> GetWidgetsDecorationsWhereDecorationsChanged(
            WidgetsDecorationsModel previousDecorations)
        {
            var widgetsDecorations = new List<WidgetDecorationsModel>();
            
            foreach (var keyValue in Decorations)
            {
                var widgetType  = keyValue.Key;
                var decorations = keyValue.Value;
				
                if (!AreWidgetDecorationsEqual(previousDecorations.Decorations[widgetType], decorations))
                {
                    widgetsDecorations.Add(GetValidWidgetDecorations(widgetType));
                }
            }

            return widgetsDecorations;
        }

        /// <summary>
        /// Filters by IsValid at call time, so a timed decoration past its DateEnd is dropped while
        /// one without a timer is kept; each call builds a new array.
        /// </summary>
        public WidgetDecorationsModel GetValidWidgetDecorations(WidgetsSupportingDecorations widgetType)
        {
            return new WidgetDecorationsModel(
                widgetType,
                Decorations[widgetType].Where(x => x.IsValid).ToArray());
        }
		
        /// <summary>
        /// Order-insensitive check: the lengths must match, and each element at index i in either
        /// array must equal some element of the other. For example, [A,B] against [B,A] finds A at
        /// j=1 and B at j=1 for i=0, and does the same for i=1, so they count as equal.
        /// </summary>
        private static bool AreWidgetDecorationsEqual(WidgetDecorationModel[] firstWidgetDecorations,
            WidgetDecorationModel[] secondWidgetDecorations)
        {
            var widgetDecorationCount = firstWidgetDecorations.Length;
			
            if (widgetDecorationCount != secondWidgetDecorations.Length)
            {
                return false;
            }

            for (var i = 0; i < widgetDecorationCount; i++)
            {
                var firstDecorationModel     = firstWidgetDecorations[i];
                var firstDecorationHasPair   = false;
                var secondDecorationModel    = secondWidgetDecorations[i];
                var secondDecorationHasPair  = false;
				
                // Scans the other array and stops as soon as both elements at index i have found a
                // partner.
                for (var j = 0; j < widgetDecorationCount; j++)
                {
                    if (!firstDecorationHasPair && firstDecorationModel.Equals(secondWidgetDecorations[j]))
                    {
                        firstDecorationHasPair = true;
                        
                        if (secondDecorationHasPair)
                        {
                            break;
                        }
                    }

                    if (!secondDecorationHasPair && secondDecorationModel.Equals(firstWidgetDecorations[j]))
                    {
                        secondDecorationHasPair = true;
                        
                        if (firstDecorationHasPair)
                        {
                            break;
                        }
                    }
                }

                // Any element without a partner means the widget's decorations changed.
                if (!firstDecorationHasPair || !secondDecorationHasPair)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
