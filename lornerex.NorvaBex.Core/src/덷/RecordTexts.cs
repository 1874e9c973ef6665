/*
 * Declares the texts used by the record decoders as static readonly bbLoc fields. Each is built
 * once, before the class is first used, and is then shared by every caller. Each field passes its
 * own name twice through nameof, so the compiler checks the name and the key always follows the
 * identifier. Renaming a field therefore changes the key it carries. Callers reach a text only
 * through its field, never by a string lookup here.
 */
using lornerex.App.Localization;

namespace 덷
{
    /// <summary>
    /// Texts of the record decoders (activity, slot, card status, ...). The texts are not in the
    /// sources: each key's ID and text are its own name.
    /// </summary>
    internal static class 돖
    {
        /// <summary>
        /// A field written with a literal string instead of nameof would keep its old key after a
        /// rename, unlike every field in this class.
        /// </summary>
        public static readonly bbLoc kb = new(nameof(kb), nameof(kb));
        public static readonly bbLoc 데 = new(nameof(데), nameof(데));
        public static readonly bbLoc 덳 = new(nameof(덳), nameof(덳));
        public static readonly bbLoc 덵 = new(nameof(덵), nameof(덵));
        /// <summary>
        /// 덷 is also the enclosing namespace's name; nameof yields only the simple identifier, so
        /// the key is still the plain text 덷.
        /// </summary>
        public static readonly bbLoc 덷 = new(nameof(덷), nameof(덷));
        public static readonly bbLoc 델 = new(nameof(델), nameof(델));
        public static readonly bbLoc 덹 = new(nameof(덹), nameof(덹));
        public static readonly bbLoc 덼 = new(nameof(덼), nameof(덼));
        public static readonly bbLoc 덿 = new(nameof(덿), nameof(덿));
        public static readonly bbLoc 뎆 = new(nameof(뎆), nameof(뎆));
        public static readonly bbLoc 뎇 = new(nameof(뎇), nameof(뎇));
        public static readonly bbLoc 뎓 = new(nameof(뎓), nameof(뎓));
        public static readonly bbLoc 뎔 = new(nameof(뎔), nameof(뎔));
        public static readonly bbLoc 뎘 = new(nameof(뎘), nameof(뎘));
        public static readonly bbLoc 뎙 = new(nameof(뎙), nameof(뎙));
        public static readonly bbLoc 뎚 = new(nameof(뎚), nameof(뎚));
        public static readonly bbLoc 뎛 = new(nameof(뎛), nameof(뎛));
        public static readonly bbLoc 뎜 = new(nameof(뎜), nameof(뎜));
        public static readonly bbLoc 뎝 = new(nameof(뎝), nameof(뎝));
        public static readonly bbLoc 뎡 = new(nameof(뎡), nameof(뎡));
        public static readonly bbLoc 뎣 = new(nameof(뎣), nameof(뎣));
        public static readonly bbLoc 뎥 = new(nameof(뎥), nameof(뎥));
        public static readonly bbLoc 뎧 = new(nameof(뎧), nameof(뎧));
        public static readonly bbLoc 뎨 = new(nameof(뎨), nameof(뎨));
        public static readonly bbLoc 뎫 = new(nameof(뎫), nameof(뎫));
        public static readonly bbLoc 뎭 = new(nameof(뎭), nameof(뎭));
        public static readonly bbLoc 뎮 = new(nameof(뎮), nameof(뎮));
        public static readonly bbLoc 뎲 = new(nameof(뎲), nameof(뎲));
        public static readonly bbLoc 뎳 = new(nameof(뎳), nameof(뎳));
        public static readonly bbLoc 뎴 = new(nameof(뎴), nameof(뎴));
        public static readonly bbLoc 뎵 = new(nameof(뎵), nameof(뎵));
        public static readonly bbLoc 뎹 = new(nameof(뎹), nameof(뎹));
        public static readonly bbLoc 뎺 = new(nameof(뎺), nameof(뎺));
        public static readonly bbLoc 뎽 = new(nameof(뎽), nameof(뎽));
        public static readonly bbLoc 뎾 = new(nameof(뎾), nameof(뎾));
        public static readonly bbLoc 뎿 = new(nameof(뎿), nameof(뎿));
        public static readonly bbLoc 돀 = new(nameof(돀), nameof(돀));
        public static readonly bbLoc 독 = new(nameof(독), nameof(독));
        public static readonly bbLoc 돇 = new(nameof(돇), nameof(돇));
        public static readonly bbLoc 돌 = new(nameof(돌), nameof(돌));
        /// <summary>
        /// 돎, and 돛 below, also name namespaces used elsewhere. Inside this class the bare names
        /// bind to these fields, which is why other code writes global:: when it means the
        /// namespace.
        /// </summary>
        public static readonly bbLoc 돎 = new(nameof(돎), nameof(돎));
        public static readonly bbLoc 돏 = new(nameof(돏), nameof(돏));
        public static readonly bbLoc 돒 = new(nameof(돒), nameof(돒));
        public static readonly bbLoc 돔 = new(nameof(돔), nameof(돔));
        public static readonly bbLoc 돛 = new(nameof(돛), nameof(돛));
        public static readonly bbLoc 돝 = new(nameof(돝), nameof(돝));
        public static readonly bbLoc 돞 = new(nameof(돞), nameof(돞));
        public static readonly bbLoc 돢 = new(nameof(돢), nameof(돢));
        public static readonly bbLoc 돣 = new(nameof(돣), nameof(돣));
        public static readonly bbLoc 돤 = new(nameof(돤), nameof(돤));
        public static readonly bbLoc 돪 = new(nameof(돪), nameof(돪));
        /// <summary>
        /// Field order carries no meaning; each key depends only on its own field name, so fields
        /// can be moved or added anywhere.
        /// </summary>
        public static readonly bbLoc 돬 = new(nameof(돬), nameof(돬));
    }
}
