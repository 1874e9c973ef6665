/*
 * Factory for content views, in four families: Create, CreateAndInitialize, TryCreate and
 * TryCreateAndInitialize. Each family comes in three forms: the default for the type, an explicit
 * SlotPackages and object path, or an overridable form. The overridable form names a common
 * package as a string and an override as a SlotPackages with its own path. Extra args are passed
 * as params object[]. The Try forms return a bool and hand the view back through an out parameter.
 */
using BB.Assets;

namespace BB.Slots.Common.Views
{
    public interface ISlotViewsFactory
    {
        /// <summary>
        /// Takes only the type argument, with no package, path or args.
        /// </summary>
        T CreateAndInitialize<T>() where T : IContentView;
        T CreateAndInitialize<T>(SlotPackages package, string objectPath, params object[] args) where T : IContentView;
        /// <summary>
        /// The common package is a string, while the override package is a SlotPackages value.
        /// </summary>
        T CreateAndInitializeOverridable<T>(string commonPackage, string commonObjectPath,
                                            SlotPackages overridePackage, string overrideObjectPath,
                                            params object[] args) where T : IContentView;

        /// <summary>
        /// The Create forms mirror the CreateAndInitialize forms above with the same parameters;
        /// only the name differs.
        /// </summary>
        T Create<T>() where T : IContentView;
        T Create<T>(SlotPackages package, string objectPath, params object[] args) where T : IContentView;
        T CreateOverridable<T>(string commonPackage, string commonObjectPath,
                               SlotPackages overridePackage, string overrideObjectPath,
                               params object[] args) where T : IContentView;

        /// <summary>
        /// Try forms return false when no view is produced and otherwise set view; the out
        /// parameter comes before params args.
        /// </summary>
        bool TryCreateAndInitialize<T>(out T view) where T : IContentView;
        bool TryCreateAndInitialize<T>(SlotPackages package, string objectPath, out T view, params object[] args)
            where T : IContentView;
        bool TryCreateAndInitializeOverridable<T>(string commonPackage, string commonObjectPath,
                                                  SlotPackages overridePackage, string overrideObjectPath,
                                                  out T view, params object[] args) where T : IContentView;

        bool TryCreate<T>(out T view) where T : IContentView;
        bool TryCreate<T>(SlotPackages package, string objectPath, out T view, params object[] args)
            where T : IContentView;
        bool TryCreateOverridable<T>(string commonPackage, string commonObjectPath,
                                     SlotPackages overridePackage, string overrideObjectPath,
                                     out T view, params object[] args) where T : IContentView;
    }
}
