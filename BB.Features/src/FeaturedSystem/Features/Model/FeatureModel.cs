/*
 * Holds one feature's parsed data and answers queries about it: timing (Active, IsExpired),
 * identity (UniqueId), type classification (IsPopup, IsGameConfig, IsDeepLinkFeature) and
 * component lookup. Every component query goes through RenderingModel, which returns
 * RenderingModel.Empty when none was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.FeaturedSystem.Features.Model
{
    public class FeatureModel : IFeatureContextModel
    {
        /// <summary>
        /// Stays null until a rendering model is assigned; the getter below substitutes Empty.
        /// </summary>
        private RenderingModel _renderingModel;
        public string Name;
        public string DisplayName;
        public string Title;
        public string SubHeader;

        public FeaturePopupCloseButtonModel PopupCloseButtonModel;

        public HashSet<EventTrigger> Events;

        public int Priority;
        public int DisplayOrder;
        public int DisplayAmount;
        public int Impressions;

        /// <summary>
        /// Fixed at creation, while HasDisplayAmount follows the current DisplayAmount.
        /// </summary>
        public bool HadDisplayAmount;
        public bool DisplayOnce;
        public DateTime Start;
        public DateTime End;
        public DateTime Modified;
        public ulong[] Siblings;

        public bool FullScreen;
        public bool HideRibbon;
        public bool HideBackground;
        public object State;

        public ImpressionModel ImpressionModel;
        
        public ulong Id { get; set; }
        public ulong Uid { get; set; }

        /// <summary>
        /// Uid wins when set: Uid 0 with Id 42 gives 42, and Uid 7 gives 7.
        /// </summary>
        public ulong UniqueId => Uid > 0 ? Uid : Id;
        
        public FeatureData Data { get; set; }
        
        public EventTrigger Trigger { get; set; }

        public FeatureType Type { get; set; }
        public FeatureSubType SubType { get; set; }
        public RewardModel[] Rewards { get; set; }
        
        public InstrumentationModel InstrumentationModel { get; set; }
        
        public bool HasDisplayAmount => DisplayAmount > 0;
        public RenderingModel RenderingModel
        {
            get => _renderingModel ?? RenderingModel.Empty;
            set => _renderingModel = value;
        }

        /// <summary>
        /// Active once started, and either not yet past End or with no end set (UndefinedTime).
        /// With Start 10:00 and End 12:00, it is active at 11:00 and inactive at 12:01.
        /// </summary>
        public bool Active
        {
            get
            {
                var currentTime = Time.Now;
                return Start <= currentTime && (End >= currentTime || End == Time.UndefinedTime);
            }
        }      
        public string Asset => RenderingModel.Asset;
        public ComponentModel[] Components => RenderingModel.Components;
        /// <summary>
        /// Compares End with now directly, without the UndefinedTime exception that Active and
        /// IsExpired make.
        /// </summary>
        public bool HasEndTime => End >= Time.Now;
        public bool IsExpired => End != Time.UndefinedTime && End < Time.Now;
        /// <summary>
        /// Searches top-level components only, as IsSubmitFormFeature also does.
        /// </summary>
        public bool IsGameConfig => Type == FeatureType.Data && GetComponent<GameConfigComponent>(ComponentType.GameConfig) != null;
        public bool IsSubmitFormFeature => Components.Any(x => x.Type == ComponentType.Form);

        public bool IsPopup => Type.In(FeatureType.Popup, FeatureType.IconPopup, FeatureType.ProductStore,
            FeatureType.PopupDisplay, FeatureType.StoreWindow, FeatureType.PendingPurchase, FeatureType.Overlay, FeatureType.Scene);

        public override string ToString() => $"{nameof(Id)}: {Id}, " +
                                             $"{nameof(Uid)}: {Uid}, " +
                                             $"{nameof(Name)}: {Name}, " +
                                             $"{nameof(Type)}: {Type}, " +
                                             $"{nameof(Trigger)}: {Trigger}, " +
                                             $"{nameof(RenderingModel.AssetDescription)}: {RenderingModel.AssetDescription}";

        public string GetIdInfo() => $"{Id}/{Uid}";

        /// <summary>
        /// The type lookup checks only top-level components and returns the first match, or null
        /// when there is no match or the match is not a TComponent. The id lookup also searches
        /// subcomponents.
        /// </summary>
        public TComponent GetComponent<TComponent>(ComponentType componentType) where TComponent : ComponentModel => Components.FirstOrDefault(x => x.Type == componentType) as TComponent;
        public TComponent GetComponent<TComponent>(ulong componentId) where TComponent : ComponentModel => GetComponentInternal(componentId, Components) as TComponent;
        
        public bool HasComponent(ulong componentId) => GetComponentInternal(componentId, Components) != null;

        /// <summary>
        /// Enumeration throws InvalidCastException if a matching component is not a TComponent,
        /// unlike GetComponent, which returns null.
        /// </summary>
        public IEnumerable<TComponent> GetComponents<TComponent>(ComponentType componentType) where TComponent : ComponentModel =>
            Components.Where(c => c.Type == componentType).Cast<TComponent>();

        public bool IsDeepLinkFeature()
        {
            return Type == FeatureType.DeepLink || Components.Any(x => x.Type == ComponentType.DeepLink);
        }
        
        /// <summary>
        /// Depth-first and pre-order: each component is checked before its subcomponents, and the
        /// first match wins, so a duplicate id resolves to the earliest in that walk.
        /// </summary>
        private static ComponentModel GetComponentInternal(ulong componentId, ComponentModel[] components)
        {
            foreach (var component in components)
            {
                if (component.ComponentId == componentId)
                    return component;

                if (component.SubComponents != null)
                {
                    var subComponent = GetComponentInternal(componentId, component.SubComponents);
                    if (subComponent != null)
                        return subComponent;
                }
            }

            return null;
        }
    }
}
