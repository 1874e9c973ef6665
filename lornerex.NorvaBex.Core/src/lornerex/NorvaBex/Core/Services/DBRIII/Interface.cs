// Namespaces the DBR III commander's partial files import; those that hold nothing the files use
// are declared empty so that the imports resolve.
namespace lornerex.NorvaBex.Interface.Services.SmartCardReaders { }
namespace lornerex.NorvaBex.Interface.Services.DBRIII { }
namespace lornerex.NorvaBex.Interface.Services.DBRIII_bbDBR00 { }
namespace lornerex.NorvaBex.Internals { }
namespace lornerex.App.Archive { }

namespace lornerex.NorvaBex.Interface.Helpers
{
    public static class bbHexHelpers
    {
        /// <summary>
        /// Bytes from hex text, two digits a byte ("00A4" gives 00 A4); spaces and dashes between
        /// the bytes are skipped.
        /// </summary>
        public static byte[] StringToByteArray(this string hex)
        {
            hex = hex.Replace(" ", string.Empty).Replace("-", string.Empty);
            return System.Convert.FromHexString(hex);
        }
    }
}

namespace lornerex.NorvaBex.Interface.Configuration { }
namespace lornerex.NorvaBex.Interface.DBRIII.Models { }
namespace lornerex.NorvaBex.Interface.Reports.Models { }

namespace lornerex.NorvaBex.Interface
{
    /// <summary>The enumerations of the interface layer (imported statically by the commander); none is used there.</summary>
    public static class Enums { }
}
