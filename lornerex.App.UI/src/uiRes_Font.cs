/*
 * Loads typefaces from encoded font bytes or from installed system fonts. uiFontResource builds
 * its SKTypeface in CreateResource. With no bytes but a uiFontInfo context, it looks up a system
 * family and style; otherwise it wraps the bytes in SKData and creates the typeface from that.
 * DestroyResource releases both, and RES_FONT picks a byte-based factory by source kind.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SkiaSharp;
using SkiaSharp.HarfBuzz;

namespace lornerex.App.UI
{
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public class uiFontInfo
    {
        /// <summary>
        /// Applies when a uiFontInfo is made without a family; FromSystemFont always sets its own.
        /// </summary>
        public string FamilyName { get; set; } = "Arial";
        public uiFontStyle FontStyle { get; set; }
    }
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public class uiFontResource : bbResource_ths
    {
        /// <summary>
        /// Kept alongside Typeface so the font bytes stay owned by this resource until
        /// DestroyResource.
        /// </summary>
        private SKData FontData { get; set; }
        public SKTypeface Typeface { get; private set; }
        //-------------------------------------------------------------------
        public uiFontResource(string pass) : base(pass) { }
        //-------------------------------------------------------------------        
        protected override void CreateResource(byte[] data, object context)
        {
            // ---- SYSTEM FONT ----
            if (data == null && context is uiFontInfo sysInfo)
            {                
                // Any style other than Bold, Italic or BoldItalic maps to Normal; the platform
                // font manager may substitute another family when the name is not installed.
                SKFontStyle skStyle = SKFontStyle.Normal;
                if (sysInfo.FontStyle == uiFontStyle.Bold) skStyle = SKFontStyle.Bold;
                if (sysInfo.FontStyle == uiFontStyle.Italic) skStyle = SKFontStyle.Italic;
                if (sysInfo.FontStyle == uiFontStyle.BoldItalic) skStyle = SKFontStyle.BoldItalic;
                Typeface = SKTypeface.FromFamilyName(sysInfo.FamilyName, skStyle);
                return;
            }

            // ---- EMBEDDED / FILE FONT ----
            if (data == null)
            {
                // With no bytes and no font info, both properties are cleared so the resource
                // holds no typeface.
                FontData = null;
                Typeface = null;
                return;
            }

            using var stream = new MemoryStream(data);
            // SKData.Create reads the stream's bytes into native data, so the MemoryStream can be
            // disposed when the method ends.
            FontData = SKData.Create(stream);
            
            // An unreadable font leaves Typeface null while FontData is still set.
            Typeface = SKTypeface.FromData(FontData);
        }
        //-------------------------------------------------------------------
        protected override void DestroyResource()
        {
            if (Typeface != null)
            {
                // The typeface is released before the data it was created from.
                Typeface.Dispose();
                Typeface = null;
            }

            if (FontData != null)
            {
                FontData.Dispose();
                FontData = null;
            }
        }
        //-------------------------------------------------------------------        
        public static uiFontResource FromEmbeddedResource(string searchPattern)
        {
            return FromEmbeddedResource<uiFontResource>(searchPattern, null);
        }
        //-------------------------------------------------------------------        
        public static uiFontResource FromData(byte[] data)
        {
            return FromData<uiFontResource>(data, null, null);
        }
        //-------------------------------------------------------------------        
        public static uiFontResource FromFile(string filename)
        {
            return FromFile<uiFontResource>(filename, null);
        }
        //-------------------------------------------------------------------        
        public static uiFontResource FromSystemFont(string familyName, uiFontStyle style)
        {
            // Example: family Arial with style Bold gives the key "Arial:Bold"; the key names this
            // source to the base class, and equal family and style give equal keys.
            string key = $"{familyName}:{style}";
            return FromCustomSource<uiFontResource>(key, new uiFontInfo() { FamilyName = familyName, FontStyle = style });
        }
        //-------------------------------------------------------------------        
        public static uiFontResource FromWeb(string url)
        {
            return FromWeb<uiFontResource>(url, null);
        }
        //-------------------------------------------------------------------                          
    } // end of uiFontResource
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public class RES_FONT : RES<uiFontResource>
    {
        /// <summary>
        /// keepReference has no default here, unlike RES_BITMAP.
        /// </summary>
        public RES_FONT(RES_SOURCE source, string path, bool keepReference) : base(source, path, keepReference) { }
        //-------------------------------------------------------------------
        protected override uiFontResource LoadValue()
        {
            // Unlike RES_BITMAP, there is no Content case and no system font case; any source
            // other than embedded, file or web throws.
            if (Source == RES_SOURCE.EmbeddedResource)
                return uiFontResource.FromEmbeddedResource(Path);
            if (Source == RES_SOURCE.File)
                return uiFontResource.FromFile(Path);
            if (Source == RES_SOURCE.WebAddress)
                return uiFontResource.FromWeb(Path);
            throw new Exception($"RES_FONT '{Source}' not found !");
        }
        
    } // end of RES_FONT
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
}
