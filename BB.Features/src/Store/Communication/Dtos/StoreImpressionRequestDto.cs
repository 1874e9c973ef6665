/*
 * Store impression request with context and opening source dictionaries.
 */
using System.Collections.ObjectModel;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Store.Communication.Dtos
{
    public class StoreImpressionRequestDto : AuthenticatedRequestBase
    {
        public ReadOnlyDictionary<string, string> context;
        
        public ReadOnlyDictionary<string, string> openingSourceData;

        /// <summary>
        /// StoreApi fills this with the StoreTab cast to int.
        /// </summary>
        public int storeType;
    }
}
