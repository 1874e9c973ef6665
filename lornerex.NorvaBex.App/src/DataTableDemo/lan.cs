/*
 * Each static property returns its own identifier as text through nameof, so reading a member
 * yields exactly that member's name and nothing is looked up.
 */
namespace DataTableDemo
{
    // The demo form's hidden text table (not in the sources): each text returns its own name.
    internal static class lan
    {
        /// <summary>
        /// nameof is fixed at compile time, so renaming a member also changes the text it returns.
        /// </summary>
        public static string TianTian => nameof(TianTian);
        public static string 囬肰囯 => nameof(囬肰囯);
        public static string 囬觪肰 => nameof(囬觪肰);
        public static string 囬囱肯 => nameof(囬囱肯);
        public static string 囬肯囯 => nameof(囬肯囯);
        public static string 鿏找 => nameof(鿏找);
        public static string 囱囱囬 => nameof(囱囱囬);
        public static string 囬囱囬 => nameof(囬囱囬);
        public static string 傆傆傆 => nameof(傆傆傆);
        public static string 囱找 => nameof(囱找);
        public static string Space => nameof(Space);
        public static string 囱傆囱 => nameof(囱傆囱);
        public static string 囯匳 => nameof(囯匳);
        public static string Day => nameof(Day);
        public static string Max => nameof(Max);
        public static string Min => nameof(Min);
    }
}
