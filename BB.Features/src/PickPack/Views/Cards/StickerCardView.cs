/*
 * Pack card for a sticker that is either new or a duplicate. SetType records the kind, picks the
 * matching rarity container and sets the card state, so it must run before SetRarity.
 * AddRarityViews fills the heart placeholders inside the duplicate container. GetCollectAction
 * plays a badge animation only for new stickers.
 */
using System;
using System.Collections.Generic;
using BB.Features.PickPack.Views.Packs;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Cards
{
    internal class StickerCardView : StickerView, IStickerCardView
    {
        /// <summary>
        /// Maps each card kind to the id of its rarity container. A kind that is not in this map
        /// makes the lookup in SetType throw KeyNotFoundException.
        /// </summary>
        private static readonly IDictionary<StickerCardViewType, string> RarityStatesMapping =
            new Dictionary<StickerCardViewType, string>
            {
                {StickerCardViewType.New, "rarity_new_cont"},
                {StickerCardViewType.Duplicate, "rarity_dublicate_cont"}
            };

        private readonly List<IRarityFlyAnimView> _rarityViews = new List<IRarityFlyAnimView>();

        private readonly IControlComponentHolder _newBadgeStates;
        
        private readonly AbstractNode _duplicatesNode;

        /// <summary>
        /// Not set until SetType runs, so it holds no value before then.
        /// </summary>
        private IControlComponentHolder _rarityStates;

        public StickerCardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _duplicatesNode = rootNode.FindByIdAndVerify<AbstractNode>("rarity_dublicate_cont");
            _newBadgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("new_badge");
        }

        public int Index {get;set;}

        public StickerCardViewType ViewType { get; private set; }

        /// <summary>
        /// A read-only wrapper over the live list, so views added later also show up through it.
        /// </summary>
        public IReadOnlyList<IRarityFlyAnimView> RarityViews => _rarityViews.AsReadOnly();

        /// <summary>
        /// A duplicate gets an empty zero-length action instead of null, so callers can always put
        /// the result into a sequence.
        /// </summary>
        public AbstractAction GetCollectAction()
        {
            return ViewType == StickerCardViewType.New
                ? StateUtils.ChangeStateAndWait(_newBadgeStates, "show_badge")
                : new EmptyIntervalAction(0f);
        }

        public void SetType(StickerCardViewType type)
        {
            ViewType = type;
            _rarityStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>(RarityStatesMapping[type]);
            StateUtils.ToState(StickerTypeStates, type == StickerCardViewType.New ? "new" : "duplicate");
        }

        /// <summary>
        /// Slots are numbered from 1. Three views land in "heart_ph_1", "heart_ph_2" and
        /// "heart_ph_3". A second call starts again at "heart_ph_1", while the list keeps growing.
        /// </summary>
        public void AddRarityViews(IReadOnlyList<IRarityFlyAnimView> views)
        {
            for (var i = 0; i < views.Count; i++)
            {
                var view = views[i];
                _rarityViews.Add(view);
                var rarityPlacheHolder = _duplicatesNode.FindByIdAndVerify<ContainerNode>(
                    string.Format("heart_ph_{0}", (i + 1)));
                rarityPlacheHolder.AddWithScaling(view);
            }
        }

        /// <summary>
        /// Uses the container chosen by SetType. For example, rarity 2 moves it to "rarity_2".
        /// </summary>
        public override void SetRarity(int rarity)
        {
            StateUtils.ToState(_rarityStates, $"rarity_{rarity}");
        }
    }
}
