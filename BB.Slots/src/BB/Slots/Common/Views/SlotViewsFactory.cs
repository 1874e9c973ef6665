/*
 * Creates slot views through the UI factory and runs every configured scene-node wrapper over each
 * new view's content before returning it. Views come either from the factory's default for the
 * type or from a package path. That path is formatted with the package arguments and then with the
 * session's city id. Each pair of methods differs only in the initialize flag passed to the
 * factory. The overridable variants try the city-specific package first and fall back to a common
 * path built as commonPackage/commonObjectPath, which gets no city formatting.
 */
using ContentSystem.Scenes;
using BB.Assets;
using BB.Slots.Common.Data;
using BB.Slots.Common.Views.Wrappers;

namespace BB.Slots.Common.Views
{
    public class SlotViewsFactory : ISlotViewsFactory
    {
        private readonly ISlotUserSession _session;
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// Wrappers run in array order on every created view; an empty array leaves views as
        /// loaded.
        /// </summary>
        private readonly ISlotSceneNodesWrapper[] _wrappers;

        public SlotViewsFactory(ISlotUserSession session, IUiFactory uiFactory, ISlotSceneNodesWrapper[] wrappers)
        {
            _session = session;
            _uiFactory = uiFactory;
            _wrappers = wrappers;
        }

        public T CreateAndInitialize<T>() where T : IContentView 
        {
            return Wrap(_uiFactory.Create<T>(true));
        }

        public T CreateAndInitialize<T>(SlotPackages package, string objectPath, params object[] args) where T : IContentView
        {
            string path = GetPath(package, objectPath, args);

            return Wrap(_uiFactory.Create<T>(path, true));
        }

        public T CreateAndInitializeOverridable<T>(string commonPackage, string commonObjectPath, SlotPackages overridePackage, string overrideObjectPath, params object[] args) where T : IContentView
        {
            // For example, with common package common and object panel.object, the fallback path
            // is common/panel.object. A view that succeeds at the override path has already been
            // wrapped by TryCreateAndWrap.
            if (!TryCreateAndInitialize<T>(overridePackage, overrideObjectPath, out T view, args))
                view = Wrap(_uiFactory.Create<T>(commonPackage + "/" + commonObjectPath, true));

            return view;
        }

        public T Create<T>() where T : IContentView 
        {
            return Wrap(_uiFactory.Create<T>(false));
        }

        /// <summary> Create view by package path pattern, with inserting current session cityId instead of "{0}" </summary>
        public T Create<T>(SlotPackages package, string objectPath, params object[] args) where T : IContentView
        {
            string path = GetPath(package, objectPath, args);

            return Wrap(_uiFactory.Create<T>(path, false));
        }

        public T CreateOverridable<T>(string commonPackage, string commonObjectPath, SlotPackages overridePackage, string overrideObjectPath, params object[] args) where T : IContentView
        {
            if (!TryCreate(overridePackage, overrideObjectPath, out T view, args))
                view = Wrap(_uiFactory.Create<T>(commonPackage + "/" + commonObjectPath, false));

            return view;
        }

        public bool TryCreateAndInitialize<T>(out T view) where T : IContentView
        {
            return TryCreateAndWrap(out view, true);
        }

        public bool TryCreateAndInitialize<T>(SlotPackages package, string objectPath, out T view, params object[] args) where T : IContentView
        {
            string path = GetPath(package, objectPath, args);

            return TryCreateAndWrap(path, out view, true);
        }

        public bool TryCreateAndInitializeOverridable<T>(string commonPackage, string commonObjectPath, SlotPackages overridePackage, string overrideObjectPath, out T view, params object[] args) where T : IContentView
        {
            // The || short-circuits, so the common path is tried only when the override fails, and
            // the out value then comes from the second attempt.
            return
                TryCreateAndInitialize(overridePackage, overrideObjectPath, out view, args) ||
                TryCreateAndWrap(commonPackage + "/" + commonObjectPath, out view, true);
        }

        public bool TryCreate<T>(out T view) where T : IContentView
        {
            return TryCreateAndWrap(out view, false);
        }

        public bool TryCreate<T>(SlotPackages package, string objectPath, out T view, params object[] args) where T : IContentView
        {
            string path = GetPath(package, objectPath, args);

            return TryCreateAndWrap(path, out view, false);
        }

        public bool TryCreateOverridable<T>(string commonPackage, string commonObjectPath, SlotPackages overridePackage, string overrideObjectPath, out T view, params object[] args) where T : IContentView
        {
            return
                TryCreate(overridePackage, overrideObjectPath, out view, args) ||
                TryCreateAndWrap(commonPackage + "/" + commonObjectPath, out view, false);
        }

        /// <summary>
        /// Wrap is applied only on success, so a failed attempt returns false without running any
        /// wrapper.
        /// </summary>
        private bool TryCreateAndWrap<T>(out T view, bool initialize) where T : IContentView 
        {
            if (_uiFactory.TryCreate(out view, initialize))
            {
                Wrap(view);
                return true;
            }

            return false;
        }

        private bool TryCreateAndWrap<T>(string path, out T view, bool initialize) where T : IContentView 
        {
            if (_uiFactory.TryCreate(path, out view, initialize))
            {
                Wrap(view);
                return true;
            }

            return false;
        }

        /// <summary>
        /// For IndexedMiniGame with args 3 and session city 7, the pattern
        /// dynamic/slots/city_{0}/minigame_3/x.object becomes
        /// dynamic/slots/city_7/minigame_3/x.object.
        /// </summary>
        private string GetPath(SlotPackages package, string objectPath, params object[] args)
        {
            return string.Format(
                SlotSceneUtils.GetPathPattern(package, objectPath, args),
                _session.CityId);
        }

        private T Wrap<T>(T view) where T : IContentView
        {
            foreach (ISlotSceneNodesWrapper wrapper in _wrappers)
                wrapper.Wrap(view.Content);

            return view;
        }
    }
}
