/*
 * Extension helpers for flow code: one turns a spin result into win indicator data, and the rest
 * pick the first item of a given type from a loose sequence. The plain variants accept subclasses
 * of the requested type, while the Strict variants accept only exact runtime types. Variants
 * without OrDefault throw when nothing matches; the others return the default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.StateMachine;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;

namespace BB.Slots.Common.Flow
{
    internal static class Utils
    {
        /// <summary>
        /// Reads only the first CoinMeterUpdate entry and ignores any later ones; when the list
        /// counts as null or empty, WinIndicatorData.Empty is returned.
        /// </summary>
        public static WinIndicatorData GetWinIndicatorData(this SpinResultModel model)
        {
            if (model.ClientActions.CoinMeterUpdate.IsNullOrEmpty())
            {
                return WinIndicatorData.Empty;
            }

            var update = model.ClientActions.CoinMeterUpdate[0];
            return new WinIndicatorData(update.From, update.To, update.Goal);
        }
        
        /// <summary>
        /// True when some item of type T exists, subclasses included, and the optional predicate
        /// accepts the first such item; a null predicate means presence alone is enough.
        /// </summary>
        public static bool IsPresent<T>(this IEnumerable<IFlowProcessorData> data, Func<T, bool> predicate = null)
            where T : class
        {
            var result = data.GetFirstOfTypeOrDefault<T>();
            return result != null && (predicate == null || predicate(result));
        } 
        
        /// <summary>
        /// Same test as IsPresent, but an item counts only when its runtime type is exactly T.
        /// </summary>
        public static bool IsPresentStrict<T>(this IEnumerable<IFlowProcessorData> data, Func<T, bool> predicate = null)
            where T : class
        {
            var result = data.GetFirstOfTypeOrDefaultStrict<T>();
            return result != null && (predicate == null || predicate(result));
        }
        
        /// <summary>
        /// LINQ First throws InvalidOperationException when no item is a TOut.
        /// </summary>
        public static TOut GetFirstOfType<TOut>(this IEnumerable rawEnumerable)
        {
            return rawEnumerable.OfType<TOut>().First();
        }
            
        public static TOut GetFirstOfTypeOrDefault<TOut>(this IEnumerable rawEnumerable)
        {
            return rawEnumerable.OfType<TOut>().FirstOrDefault();
        }
        
        /// <summary>
        /// Skips subclasses: asked for a base type over a sequence holding a derived item and then
        /// a base item, it returns the base item, and it throws if only derived items exist.
        /// </summary>
        public static TOut GetFirstOfTypeStrict<TOut>(this IEnumerable rawEnumerable)
        {
            return rawEnumerable.OfType<TOut>().First(i => i.GetType() == typeof(TOut));
        }
            
        public static TOut GetFirstOfTypeOrDefaultStrict<TOut>(this IEnumerable rawEnumerable)
        {
            return rawEnumerable.OfType<TOut>().FirstOrDefault(i => i.GetType() == typeof(TOut));
        }
        
        /// <summary>
        /// Prefers an item whose type is exactly TOut; only when none exists does it fall back to
        /// the first item whose type is exactly TChild, returned as TOut, or null when neither is
        /// found.
        /// </summary>
        public static TOut GetFirstOfTypeOrDefaultStrict<TOut, TChild>(this IEnumerable rawEnumerable) where TOut : class
            where TChild : TOut
        {
            return rawEnumerable.OfType<TOut>().FirstOrDefault(i => i.GetType() == typeof(TOut)) ?? 
                   (TOut)rawEnumerable.OfType<TChild>().FirstOrDefault(i => i.GetType() == typeof(TChild));
        }
    }
}
