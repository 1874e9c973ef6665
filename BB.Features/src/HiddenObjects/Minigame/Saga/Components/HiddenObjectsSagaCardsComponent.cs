/*
 * Wraps a carousel table node for saga cards: sets item scaling and the tolerance used to decide
 * which item counts as centered, scrolls to items, and reports when a programmatic scroll lands on
 * a new centered item. Centered is raised only when a ScrollToBehaviour scroll finishes, and
 * _previousCenteredIndex suppresses repeats of the same index until a ScrollBehaviour finish
 * clears it. BlockScroll detaches the scroll behaviour until the returned handle is disposed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Infra;
using BB.Features.HiddenObjects.Minigame.Saga.Common;
using BB.Assets.Nodes;
using Core.Utils;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Features.HiddenObjects.Minigame.Saga.Components
{
    class HiddenObjectsSagaCardsComponent : TableComponent<CarouselTableNode, SagaCardsDataModel>, IHiddenObjectsSagaCardsComponent
    {
        public event Action<Index> Centered = _ => { };

        /// <summary>
        /// Stays 0 until Setup is called, which makes the centered-index check as strict as the
        /// node allows.
        /// </summary>
        private float _maxDeviation;
        private Index? _previousCenteredIndex;

        public HiddenObjectsSagaCardsComponent(AbstractNode rootNode, SagaCardsDataViewBinding sagaCardsDataViewBinding)
            : base(rootNode.FindByIdAndVerify<ContainerNode>("scroll_content"), game => new CarouselTableNode(game, null, 0))
        {
            SetBinding(sagaCardsDataViewBinding);
            TableNode.ScrollBehaviour.ScrollFinished += OnScrollFinished;
            TableNode.ScrollToBehaviour.ScrollFinished += OnScrollToFinished;
        }

        public void Setup(float sideItemScale, float centerItemScale, float maxDeviation)
        {
            TableNode.SideItemScale = sideItemScale;
            TableNode.CenterItemScale = centerItemScale;
            _maxDeviation = maxDeviation;
        }

        public void Center(Index index) => TableNode.Center(index);

        /// <summary>
        /// A card counts as selected only if it is the item GetCenteredIndex returns within
        /// _maxDeviation.
        /// </summary>
        public bool ValidateSelected(Index index)
        {
            var centeredIndex = TableNode.GetCenteredIndex(_maxDeviation);
            return index == centeredIndex;
        }

        public Task ScrollToAsync(Index index, CancellationToken token)
        {
            // The subscription is made before ScrollTo, so a finish raised during that call is not
            // missed.
            var task = TaskUtils.FromEventSafe(
                h => TableNode.ScrollToBehaviour.ScrollFinished += h,
                h => TableNode.ScrollToBehaviour.ScrollFinished -= h,
                token);

            TableNode.ScrollTo(index);

            return task;
        }

        /// <summary>
        /// Restoring the same behaviour object keeps the OnScrollFinished subscription made in the
        /// constructor.
        /// </summary>
        public IDisposable BlockScroll()
        {
            var behaviour = TableNode.ScrollBehaviour;
            TableNode.ScrollBehaviour = null;
            return new Disposable(() => TableNode.ScrollBehaviour = behaviour);
        }

        private void OnScrollFinished()
        {
            _previousCenteredIndex = null;
        }

        private void OnScrollToFinished()
        {
            var centeredIndex = TableNode.GetCenteredIndex(_maxDeviation);

            // Scrolling to index 4 twice raises Centered(4) only once, unless a ScrollBehaviour
            // finish in between reset the stored index.
            if (!_previousCenteredIndex.HasValue || _previousCenteredIndex.Value != centeredIndex)
            {
                _previousCenteredIndex = centeredIndex;
                Centered(centeredIndex);
            }
        }
    }
}
