/*
 * Collects the sprite frame sheets of every node with id "character" under the root and exposes
 * them as the Avatars array, in the order FindAllById returns the nodes.
 */
using BB.Assets;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Sprite;
using PackageAttributes;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.GiftCenter.Views
{
	[SceneResource("external/features/gift_center/character_icons", "character.object")]
	internal class Characters : UiControl
	{
		private readonly SpriteFrameSheet[] _avatars;

		private IReadOnlyCollection<SpriteNode> _character;

		public SpriteFrameSheet[] Avatars => _avatars;

		public Characters(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			// Relies on InitializeComponents having already set _character during base
			// construction; otherwise _character would still be null here.
			IEnumerable<SpriteFrameSheet> source = from c in _character
				select c.NormalSpriteRenderer.SpriteFrameSheet;
			_avatars = source.ToArray(_character.Count);
		}

		protected override void InitializeComponents()
		{
			_character = _rootNode.FindAllById<SpriteNode>("character");
			base.InitializeComponents();
		}
	}
}
