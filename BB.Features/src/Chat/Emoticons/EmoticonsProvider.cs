/*
 * Loads the animated emoticon scene and indexes its top-level content children by node id, so an
 * animation can be found by the formatted name AnimEmoticons produces. Until Load runs, both
 * lookups report nothing instead of throwing.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Features.Chat.Emoticons.Views;
using BB.MonosyneExt;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Emoticons
{
    internal class EmoticonsProvider : IEmoticonsProvider, IDisposable
    {
        private readonly IUiFactory _uiFactory;

        private AnimEmoticons _animEmoticons;
        private System.Collections.Generic.Dictionary<string, AbstractNode> _animEmoticonsLookup;


        public EmoticonsProvider(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }


        public void Load()
        {
            _animEmoticons = _uiFactory.Create<AnimEmoticons>(true);

            // ToDictionary throws if two children share the same id.
            _animEmoticonsLookup = _animEmoticons.Content.Children.ToDictionary(c => c.Id, c => c);
        }


        public bool ContainsAnimatedEmoticon(int id)
        {
            return _animEmoticonsLookup != null && _animEmoticonsLookup.ContainsKey(AnimEmoticons.GetEmoticonId(id));
        }


        /// <summary>
        /// Takes the already formatted resource name, whereas ContainsAnimatedEmoticon takes the
        /// numeric id and formats it itself.
        /// </summary>
        public AbstractNode GetAnimatedEmoticon(string id)
        {
            return _animEmoticonsLookup == null ? null : _animEmoticonsLookup.TryGetValue(id, out var result) ? result : null;
        }


        public void Dispose()
        {
            _animEmoticons.DisposeIfNotNull();
        }
    }
}
