/*
 * Registers each logging category name with the default log manager's registrar when the class is
 * first used, and keeps the returned value as that category's id. GetLogCategoryName in
 * LogExtensions reads an id with exactly one bit set as a single category, and any other non-zero
 * id as a combination.
 */
using XLog;

namespace BB.Logging
{
    public static class LogCategory
    {
        /// <summary>
        /// Static field initializers run in textual order, so categories are registered in the
        /// order listed here. Moving or inserting a field changes that order, and with it any ids
        /// the registrar hands out by order.
        /// </summary>
        public static readonly long Core = LogManager.Default.Config.CategoryRegistrar.Register(nameof(Core));
        public static readonly long UiEngine = LogManager.Default.Config.CategoryRegistrar.Register(nameof(UiEngine));
        public static readonly long Application = LogManager.Default.Config.CategoryRegistrar.Register(nameof(Application));
        public static readonly long Network = LogManager.Default.Config.CategoryRegistrar.Register(nameof(Network));
        public static readonly long Analytics = LogManager.Default.Config.CategoryRegistrar.Register(nameof(Analytics));
        public static readonly long Slot = LogManager.Default.Config.CategoryRegistrar.Register(nameof(Slot));
        public static readonly long Bingo = LogManager.Default.Config.CategoryRegistrar.Register(nameof(Bingo));
        public static readonly long BingoData = LogManager.Default.Config.CategoryRegistrar.Register(nameof(BingoData));
        public static readonly long ThirdParty = LogManager.Default.Config.CategoryRegistrar.Register(nameof(ThirdParty));
        public static readonly long Init = LogManager.Default.Config.CategoryRegistrar.Register(nameof(Init));
        public static readonly long Social = LogManager.Default.Config.CategoryRegistrar.Register(nameof(Social));
        public static readonly long Payments = LogManager.Default.Config.CategoryRegistrar.Register(nameof(Payments));
        /// <summary>
        /// Registered as "IXTALOR" rather than under the field name, so the logged category name
        /// differs from the member name.
        /// </summary>
        public static readonly long Ixtalor = LogManager.Default.Config.CategoryRegistrar.Register("IXTALOR");
        public static readonly long EventStreaming = LogManager.Default.Config.CategoryRegistrar.Register(nameof(EventStreaming));
        public static readonly long ClientServerContracts = LogManager.Default.Config.CategoryRegistrar.Register(nameof(ClientServerContracts));
    }
}
