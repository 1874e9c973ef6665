/*
 * Declares the store tab bar, which marks one StoreTab active, shows itself plainly or animated,
 * and reports clicks.
 */
using System;
using System.Collections.Generic;
using BB.Features.Store.Models;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public interface ITabBarComponent
    {
        /// <summary>
        /// Provides tab click
        /// </summary>
        event Action<StoreTab> TabClicked;
        void SetActiveTab(StoreTab tab);
        /// <summary>
        /// Keyed by tab; each value pairs a bool with a string.
        /// </summary>
        void SetRibbons(IReadOnlyDictionary<StoreTab, KeyValuePair<bool, string>> storeModelSaleRibbons);
        void ShowAnimated();
        void Show();
    }
}
