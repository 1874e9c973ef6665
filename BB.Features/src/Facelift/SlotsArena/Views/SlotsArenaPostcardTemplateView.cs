/*
 * Presents one Slots Arena postcard. The constructor finds the template's named nodes once, puts a
 * remote-resource node inside the content placeholder and forwards button clicks to the bound view
 * model. SetData rebinds the template to a view model: it loads the image path, writes the
 * progress and player-count texts and chooses the label state from the city type. ShowPostcard and
 * HidePostcard move the card state machine between its appear and empty states, and ItemSize lets
 * the scroll table measure each item.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Facelift.SlotsArena.Common.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Facelift.SlotsArena.Views
{
    public class SlotsArenaPostcardTemplateView : UiControl, ISlotsArenaPostcardTemplateView, IDataView<SlotsArenaPostcardViewModel>,
        IScrollItem
    {
        private readonly IControlComponentHolder _templateStates;
        private readonly IControlComponentHolder _labelTypeStates;
        private readonly AbstractTextRendererNode _progressText;
        private readonly AbstractTextRendererNode _playersCountText;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        
        private SlotsArenaPostcardViewModel _viewModel;

        public SlotsArenaPostcardTemplateView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            // The remote-resource node is built first and attached under slots_content_ph below,
            // so setting Path in SetData loads the city image into that placeholder.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);

            var clickableArea = rootNode.FindByIdAndVerify<AbstractButtonNode>("slot_btn");
            // The lambda reads _viewModel when the click happens, so a template reused for another
            // city forwards to whichever model SetData bound last; SetData must run before the
            // first click.
            clickableArea.Clicked += () => { _viewModel.DoClick(); };

            _templateStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("cards_stm");
            _labelTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("label_type_stm");
            _progressText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("progress_count_text");
            _playersCountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("players_count_text");
            var slotsContentPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("slots_content_ph");
            slotsContentPlaceholder.AddChild(_remoteResourceNode);

            Views = new[] { rootNode };
        }

        public IReadOnlyList<GameComponent> Views { get; }
        /// <summary>
        /// This is the size of the content's bounding rectangle, taken each time the property is
        /// read.
        /// </summary>
        public Size ItemSize => Content.BoundingRect.Size();

        public void ShowPostcard()
        {
            _templateStates.ToState("appear");
        }
        
        public void HidePostcard()
        {
            _templateStates.ToState("empty");
        }

        public void SetData(SlotsArenaPostcardViewModel model, int tag = 0)
        {
            _viewModel = model;

            _remoteResourceNode.Path = model.ResourcePath;

            // Progress counts only the items collected at the Bronze tier against the whole
            // collection, so 4 of 12 items gives the text 4/12.
            var totalItems = model.Collection.TotalCount;
            var collectedItems = model.Collection.GetCollectedItemsCount(City.Models.CityTier.Bronze);
            _progressText.SetText($"{collectedItems}/{totalItems}");

            _playersCountText.SetText($"{model.PlayersCount}");

            SetLabelType(model.SlotsArenaCityType);
        }

        /// <summary>
        /// The state names mirror the Regular, Featured, HighRoller and Seasonal values; a value
        /// outside these four cases leaves the label in its previous state.
        /// </summary>
        private void SetLabelType(SlotsArenaCityType slotsArenaCityType)
        {
            switch (slotsArenaCityType)
            {
                case SlotsArenaCityType.Featured:
                    LabelToState("featured");
                    break;

                case SlotsArenaCityType.HighRoller:
                    LabelToState("high_roller");
                    break;

                case SlotsArenaCityType.Seasonal:
                    LabelToState("seasonal");
                    break;

                case SlotsArenaCityType.Regular:
                    LabelToState("regular");
                    break;
            }
        }

        private void LabelToState(string state)
        {
            _labelTypeStates.ToState(state);
        }
    }
}
