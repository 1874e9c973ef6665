// Replaces the XLog logging library's default category formatter (stand-in written from the game's callers).
using System.Text;

namespace XLog.Categories
{
    /// <summary>
    /// Lists the names of the bits set in the mask, lowest bit first, joined with commas; a bit
    /// with no registered name is shown as its number.
    /// </summary>
    public class DefaultCategoryFormatter : ICategoryFormatter
    {
        private readonly LogCategoryRegistrar _registrar;

        public DefaultCategoryFormatter(LogCategoryRegistrar registrar)
        {
            _registrar = registrar;
        }

        public string GetString(long category)
        {
            var builder = new StringBuilder();
            for (var i = 0; i < 64; i++) {
                var bit = 1L << i;
                if ((category & bit) == 0) {
                    continue;
                }

                if (builder.Length > 0) {
                    builder.Append(',');
                }

                builder.Append(_registrar.Get(bit) ?? bit.ToString());
            }

            return builder.ToString();
        }
    }
}
