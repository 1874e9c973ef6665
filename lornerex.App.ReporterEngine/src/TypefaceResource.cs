/*
 * Turns font-file bytes into a SkiaSharp typeface held by the bbResource_ths base class, which
 * calls CreateResource with the data and DestroyResource to release it. The static factories
 * forward to the base class's generic loaders. RES_TYPEFACE chooses the embedded-resource or file
 * loader from its Source. It exposes the result through GetResource and an implicit conversion.
 */
using System.IO;
using SkiaSharp;

namespace lornerex.App.ReporterEngine {
    public class TypefaceResource : bbResource_ths {
        public SKTypeface Typeface { get; private set; }

        public TypefaceResource(string pass) : base(pass) { }

        protected override void CreateResource(byte[] data, object context) {
            // Null data leaves Typeface unset instead of throwing.
            if (data == null) return;
            // The SKData wrapper is disposed when the method returns; only the typeface is kept.
            using var skData = SKData.CreateCopy(data);
            Typeface = SKTypeface.FromData(skData); // index = 0
        }

        protected override void DestroyResource() {
            if (Typeface != null) {
                Typeface.Dispose();
                // Clearing the reference after disposing makes a repeated DestroyResource call a
                // no-op.
                Typeface = null;
            }
        }

        public static TypefaceResource FromEmbeddedResource(string searchPattern)
            => FromEmbeddedResource<TypefaceResource>(searchPattern);

        public static TypefaceResource FromData(byte[] data)
            => FromData<TypefaceResource>(data);

        public static TypefaceResource FromFile(string filename)
            => FromFile<TypefaceResource>(filename);
    }

    public class RES_TYPEFACE : RES<TypefaceResource> {
        public RES_TYPEFACE(RES_SOURCE source, string path, bool keepReference) : base(source, path, keepReference) { }

        protected override TypefaceResource LoadValue() {
            if (Source == RES_SOURCE.Resource) {
                return TypefaceResource.FromEmbeddedResource(Path);
            }
            else if (Source == RES_SOURCE.File) {
                return TypefaceResource.FromFile(Path);
            }
            // Any source other than Resource or File ends here with an exception.
            throw new System.Exception($"RES_TYPEFACE '{Source}' not supported !");
        }

        public TypefaceResource Typeface { get => GetResource(); }

        /// <summary>
        /// A null RES_TYPEFACE converts to a null TypefaceResource rather than throwing.
        /// </summary>
        public static implicit operator TypefaceResource(RES_TYPEFACE res) => res?.Typeface;
    }
}
