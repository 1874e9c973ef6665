/*
 * Writes a positive count into the "number_txt" label, which is looked up again on every call.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class RewardArrowText : UiControl, IRewardArrowText
    {
        public RewardArrowText(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
        }

        public void SetArrowCountLabel(int count)
        {
            var arrowCountText = _rootNode.FindById<AbstractTextRendererNode>("number_txt")?.TextRenderer;

            // Zero or negative counts leave the existing label text unchanged. A missing label
            // node is skipped through the null check.
            if (count > 0 && arrowCountText != null)
            {
                arrowCountText.Text = count.ToString();
            }
        }
    }
}
