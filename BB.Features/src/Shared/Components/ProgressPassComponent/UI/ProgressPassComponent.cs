/*
 * Drives a horizontally scrolling milestone table. CreateMilestones sets the model and, when the
 * milestones overflow the scroll area, widens and shifts the table. Center either centres content
 * that fits, once, and then freezes it, or centres on a chosen milestone. Every scroll position
 * change re-checks whether the final-milestone overlay should show. AnimateStatusChangeAsync
 * scrolls to the latest changed milestone and plays progression animations while table input is
 * blocked.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets.Nodes;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Shared.Components.ProgressPassComponent.UI.ViewModels;
using BB.Features.Shared.Components.ProgressPassComponent.UI.Views;
using BB.MonosyneExt;
using Core.Utils;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Shared.Components.ProgressPassComponent.UI
{
    internal class ProgressPassComponent : Infra.TableComponent<ProgressPassTableModel>, IProgressPassComponent
    {
        /// <summary>
        /// Captured once in the constructor. All fit and centring maths compare the table content
        /// against this fixed width.
        /// </summary>
        private readonly Rectangle _scrollContentRectangle;
        /// <summary>
        /// Stops ShowAsync from being called again on every scroll event while the overlay is
        /// already shown. It is reset when the final column comes into view.
        /// </summary>
        private bool _isFinalMilestoneShown;
        /// <summary>
        /// Set once content that fits has been centred. After that, Center and ScrollToAsync do
        /// nothing, which also stops CenterFittedContent from adding its offset a second time.
        /// </summary>
        private bool _isFixedContent;

        public ProgressPassComponent(ContainerNode rootNode, IProgressPassMilestonesDataViewBinding milestonesDataViewBinding) :
            base(rootNode.FindByIdAndVerify<ContainerNode>("scroll_content"))
        {
            SetBinding(milestonesDataViewBinding);

            FinalMilestoneView = new FinalMilestoneView(rootNode);
            _scrollContentRectangle = rootNode.FindByIdAndVerify<ContainerNode>("scroll_content").BoundingRect;

            TableNode.ScrollBehaviour.ChangePosition += OnPositionChange;
            TableNode.ScrollToBehaviour.ChangePosition += OnPositionChange;
        }

        public IFinalMilestoneView FinalMilestoneView { get; }
		
        public void CreateMilestones(ProgressPassTableModel progressPassTableModel)
        {
            TableModel = progressPassTableModel;

            if (!CanShowAllMilestones())
            {
                UpdateTablePosition();
            }
        }
		
        public void Center(bool isAutoOpen)
        {
            if (_isFixedContent)
            {
                return;
            }

            if (CanShowAllMilestones())
            {
                CenterFittedContent();
                return;
            }
			
            TableNode.Center(isAutoOpen ? TableModel.GetLastCompletedIndex() : TableModel.GetActiveIndex());
        }

        public void CheckFinalMilestoneState()
        {
            // When the last visible column is the table's final column, the overlay is hidden.
            // VisibleIndexes must not be empty, because Last() throws on an empty sequence.
            if (TableNode.VisibleIndexes().Last().Index.Column == TableModel.ColumnsCount - 1)
            {
                _isFinalMilestoneShown = false;
                FinalMilestoneView.HideAsync();
                return;
            }

            if (!_isFinalMilestoneShown && TableModel.Items.Any(i => i.State == ProgressPassMilestoneState.Active))
            {
                _isFinalMilestoneShown = true;
                FinalMilestoneView.ShowAsync();
            }
        }

        /// <summary>
        /// Example: milestones [A, B, C] queue a scroll to C's index, then progression animations
        /// for A, B and C in that order. An empty array queues nothing. The using block keeps table
        /// input blocked until the flow ends or throws.
        /// </summary>
        public async Task AnimateStatusChangeAsync(ProgressPassMilestone[] milestones, CancellationToken token)
        {
            using (BlockEvents())
            {
                var flow = new Flow(token);
                if (milestones.Length != 0)
                {
                    var index = TableModel.GetIndex(milestones[milestones.Length - 1]);
                    flow.WithTask(() => ScrollToAsync(index, token));
                }

                foreach (var milestone in milestones)
                {
                    // Declared inside the loop body, so each lambda captures its own index.
                    var index = TableModel.GetIndex(milestone);
                    flow.WithVoid(() => TableModel.RunProgressionAnimation(index));
                }

                await flow.Run();
            }
        }

        private void OnPositionChange(Vector2D a)
        {
            CheckFinalMilestoneState();
        }

        private Task ScrollToAsync(Index index, CancellationToken token)
        {
            if (_isFixedContent)
            {
                return Task.CompletedTask;
            }

            // The completion task subscribes to ScrollFinished before ScrollTo starts the scroll,
            // so a finish raised during that call is not missed.
            var completion = TaskUtils.FromEventSafe(a => TableNode.ScrollToBehaviour.ScrollFinished += a,
                a => TableNode.ScrollToBehaviour.ScrollFinished -= a, token);

            TableNode.ScrollTo(TableNode.CalculateIndexOffset(index));
            return completion;
        }

        private bool CanShowAllMilestones()
        {
            // Uses strictly greater: content exactly as wide as the scroll area counts as not
            // fitting.
            return _scrollContentRectangle.Width > TableNode.ContentSize.Width;
        }

        private void CenterFittedContent()
        {
            // Example: a scroll width of 800 and a content width of 500 give a delta of 150, which
            // moves the table 150 right and leaves equal gaps on both sides.
            var delta = (_scrollContentRectangle.Width - TableNode.ContentSize.Width) / 2f;
            TableNode.TransformModel.Position = new Vector2D(TableNode.TransformModel.Position.X + delta,
                TableNode.TransformModel.Position.Y);
            _isFixedContent = true;
        }
		
        private void UpdateTablePosition()
        {
            // Half the first column, truncated: a column width of 101 gives a deltaX of 50. With a
            // scroll width of 600, the table becomes 650 wide and sits at x = -50, and deltaX is
            // passed as the last padding argument.
            var deltaX = (int) (TableNode.ColumnWidth(0) / 2);

            TableNode.BoundingRect = new Rectangle(0, 0, _scrollContentRectangle.Width + deltaX, _scrollContentRectangle.Height);
            TableNode.TransformModel.Position = new Vector2D(-deltaX, 0);
            TableNode.ViewportSize = new Size(_scrollContentRectangle.Width + deltaX, _scrollContentRectangle.Height);
            TableNode.SetPadding(0, 0, 0, deltaX);
        }

        private IDisposable BlockEvents()
        {
            TableNode.BlockEvents = true;
            return new DisposableSource(() => TableNode.BlockEvents = false);
        }
    }
}
