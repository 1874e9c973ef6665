/*
 * Creates a view from an external content path when the content provider holds it, otherwise from
 * a built-in path or, if none was given, by view type alone. Whether the external view exists is
 * checked once, in the constructor, and Create only branches on that stored flag.
 */
using BB.Assets;
using ContentSystem;
using System;

namespace BB.Bingo.Common.Factories
{
    internal class BuiltinIfNoExternalViewFactory<TView> 
        where TView : IContentView
    {
        private readonly string _externalPath;
        private readonly string _builtinPath;
        private readonly IUiFactory _uiFactory;
        private readonly bool _hasExternalView;

        public BuiltinIfNoExternalViewFactory(string externalPath, IContentProvider contentProvider, IUiFactory uiFactory)
            : this(externalPath, string.Empty, contentProvider, uiFactory)
        {
            
        }

        public BuiltinIfNoExternalViewFactory(string externalPath, string builtinPath, IContentProvider contentProvider, IUiFactory uiFactory)
        {
            _externalPath = externalPath;
            _builtinPath = builtinPath;
            _uiFactory = uiFactory;
            // Content that appears after construction is not seen, because this check is not
            // repeated.
            _hasExternalView = contentProvider.Contains(ResourceMetadataUtils.GetContentNodeKey(externalPath));
        }
        
        public TView Create()
        {
            if (!_hasExternalView)
            {
                return CreateBuiltinView();
            }

            return CreateExternalView();
        }

        private TView CreateBuiltinView()
        {
            // Empty or null built-in path selects the type-only overload below.
            if (!string.IsNullOrEmpty(_builtinPath))
            {
                return _uiFactory.Create<TView>(_builtinPath, true);
            }

            return _uiFactory.Create<TView>(true);
        }

        private TView CreateExternalView()
        {
            return _uiFactory.Create<TView>(_externalPath, true);
        }
    }
}
