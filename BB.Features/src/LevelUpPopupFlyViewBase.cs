/*
 * Base popup view that takes part in a fly-to-target animation through IFlyView. The constructor
 * locates the "item" component holder. Setup places the popup in draw order beneath the fly, and
 * SetPosition moves it onto the source node. MoveInAsync finishes at once, while FlyAsync hands
 * the actual motion to the subclass. MoveOutAsync drives the item holder into its "end" state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.VisitAnimator.View;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

internal abstract class LevelUpPopupFlyViewBase : UiControl, IFlyView
{
    protected readonly IControlComponentHolder ItemHolder;

    protected LevelUpPopupFlyViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
        rootNode, contentManager)
    {
        // The holder is resolved once here and reused by MoveOutAsync; its "end" state must exist
        // for the exit to play.
        ItemHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("item");
    }

    /// <summary>
    /// Попап по видимому слою должен отображаться под полетом возможного приза.
    /// Устанавливаем соответственно номер слоя и рисовки.
    /// </summary>
    public void Setup(int flyOrder)
    {
        SetupInternal(flyOrder);
    }

    /// <summary>
    /// Overrides that still want the draw-order rule must call this base method. Example: flyOrder
    /// 0 gives DrawOrder int.MaxValue, and flyOrder 3 gives int.MaxValue − 3, so a larger order
    /// draws lower.
    /// </summary>
    protected virtual void SetupInternal(int flyOrder)
    {
        // Чем больше, тем выше рисовка
        Content.DrawOrder = int.MaxValue - flyOrder;
    }

    public void SetPosition(AbstractNode flyFrom)
    {
        // The position is expressed in Content's own coordinate space, so the popup lands on
        // flyFrom whatever parent Content has.
        Content.TransformModel.Position = flyFrom.CalculateRelativePosition(Content);
    }

    public Task MoveInAsync()
    {
        // There is no entrance animation; a completed task lets the fly sequence continue
        // immediately.
        return Task.CompletedTask;
    }

    public Task FlyAsync(AbstractNode flyTo, AbstractNode flyFrom)
    {
        return FlyInternalAsync(flyTo, flyFrom);
    }

    protected abstract Task FlyInternalAsync(AbstractNode flyTo, AbstractNode flyFrom);

    public Task MoveOutAsync()
    {
        // The returned task finishes when the holder's transition to "end" finishes.
        return ItemHolder.ToStateAsync("end");
    }
}
