/*
 * Decodes image bytes into a SkiaSharp image held by the bbResource_ths base class, which calls
 * CreateResource with the data and DestroyResource to release it. The static factories forward to
 * the base class's generic loaders for embedded resources, raw bytes and files. RES_IMAGE chooses
 * between the embedded-resource and file loaders from its Source. It hands the loaded resource out
 * through GetResource and an implicit conversion.
 */
using System.IO;
using SkiaSharp;

namespace lornerex.App.ReporterEngine {
    public class ImageResource : bbResource_ths {
        public SKImage Image { get ; private set ; }

        public ImageResource(string pass) : base(pass) { }

        protected override void CreateResource(byte[] data, object context) {
            // Null data leaves Image unset instead of throwing.
            if (data == null) return;
            // The stream is disposed when the method returns, so it lives only for the decode
            // call.
            using var mem = new MemoryStream(data);
            Image = SKImage.FromEncodedData(mem);
        }

        protected override void DestroyResource() {
            if (Image != null) {
                Image.Dispose();
                // Clearing the reference after disposing makes a repeated DestroyResource call a
                // no-op.
                Image = null;
            }
        }

        public static ImageResource FromEmbeddedResource(string searchPattern)
            => FromEmbeddedResource<ImageResource>(searchPattern);

        public static ImageResource FromData(byte[] data)
            => FromData<ImageResource>(data);

        public static ImageResource FromFile(string filename)
            => FromFile<ImageResource>(filename);
    }

    public class RES_IMAGE : RES<ImageResource> {
        public RES_IMAGE(RES_SOURCE source, string path, bool keepReference) : base(source, path, keepReference) { }

        protected override ImageResource LoadValue() {
            if (Source == RES_SOURCE.Resource) {
                return ImageResource.FromEmbeddedResource(Path);
            }
            else if (Source == RES_SOURCE.File) {
                return ImageResource.FromFile(Path);
            }
            // Any source other than Resource or File ends here with an exception.
            throw new System.Exception($"RES_IMAGE '{Source}' not supported !");
        }

        public ImageResource Image { get => GetResource(); }

        /// <summary>
        /// A null RES_IMAGE converts to a null ImageResource rather than throwing.
        /// </summary>
        public static implicit operator ImageResource(RES_IMAGE res) => res?.Image;
    }
}
