/*
 * Tooltip that hosts a piggy badge content view under its "badge_placeholder" node and hides
 * itself once the content's show animation ends. SetContent must run before SetData or Show, which
 * use the content directly.
 */
using BB.Assets;
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Views;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Piggy.BffBadge.Views
{
  internal class PiggyBffBadgeTooltip : Tooltip, IPiggyBffBadgeTooltip
  {
    private readonly ContainerNode _contentViewPlaceholder;

    private IPiggyBffBadgeContentView _content;

    private bool _isShown;

    public PiggyBffBadgeTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager touchTranslator) 
      : base(rootNode, contentManager, touchTranslator)
    {
      _contentViewPlaceholder = _rootNode.FindById<ContainerNode>("badge_placeholder");
    }

    public void SetContent(IPiggyBffBadgeContentView contentView)
    {
      _content = contentView;
      _contentViewPlaceholder.AddChild(contentView);
    }

    public virtual void SetData(PiggyInfoModel data) => _content.SetData(data);

    protected override Rectangle GetBoundingRect() => Rectangle.Empty;

    protected override Vector2D HandleOffset(Vector2D offset) => offset;

    /// <summary>
    /// _isShown stops a repeated Show from replaying the animation. After the animation finishes,
    /// the tooltip hides itself unless Hide already ran and cleared the flag.
    /// </summary>
    protected override async void OnShow()
    {
      base.OnShow();

      if (!_isShown)
      {
        _isShown = true;
        await _content.ShowAsync();
        if (_isShown)
          Hide();
      }
    }

    protected override void OnHide()
    {
      // The null check lets Hide run before any content was set.
      _content?.FadeOut();
      _isShown = false;
      base.OnHide();
    }
  }
}
