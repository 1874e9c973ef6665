/*
 * Keeps styling actions keyed by control type and optional class name, and runs the matching ones
 * on a control. For wraps a typed action in a cast and stores it, with a null class standing for
 * the unclassed style. Apply turns a comma list into class names, and ApplyForType looks up each
 * (type, class) key in list order.
 */
using System;
using System.Collections.Generic;

namespace lornerex.App.UI
{
    public class uiStyle
    {
        /// <summary>
        /// Copies the uiTheme.Default reference current when the style is built, so assigning a new
        /// Default later leaves this property unchanged.
        /// </summary>
        public uiTheme Theme { get; set; } = uiTheme.Default;

        public Dictionary<(Type, string?), Action<uiObject>> Actions { get; } = new Dictionary<(Type, string?), Action<uiObject>>();

        public static uiStyle Default { get; } = new uiStyle();

        /// <summary>
        /// Assigning by index means a second registration for the same type and class replaces the
        /// first.
        /// </summary>
        public void For<T>(Action<T> style) where T : uiObject
        {
            // ClassName null = ohne Class
            Actions[(typeof(T), null)] = o =>
            {
                style((T)o);
            };
        }
        public void For<T>(string className, Action<T> style) where T : uiObject
        {
            Actions[(typeof(T), className)] = o =>
            {
                style((T)o);
            };
        }

        /// <summary>
        /// Lookup uses T, the static type at the call, not the runtime type of target. Blank
        /// entries drop out, so ' , ' gives an empty array and only the unclassed style runs.
        /// </summary>
        public void Apply<T>(T target, string classes = null) where T : uiObject
        {
            string[]? arr = null;
            if (!string.IsNullOrWhiteSpace(classes))
                arr = classes.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            Type type = typeof(T);
            ApplyForType(target, type, arr);
        }

        private void ApplyForType(uiObject target, Type type, string[] classes)
        {
            // keine Klasse -> nur generischen Stil anwenden
            if (classes == null || classes.Length == 0)
            {
                if (Actions.TryGetValue((type, null), out var s))
                    s(target);

                return;
            }

            // Once any class is named, the unclassed style runs only for a '*' entry, and a
            // repeated class runs its action again.
            foreach (var cls in classes)
            {
                if (cls == "*")
                {
                    // Wildcard → nur generischen Stil ohne Klasse
                    if (Actions.TryGetValue((type, null), out var s))
                        s(target);
                    continue;
                }

                if (Actions.TryGetValue((type, cls), out var sc))
                    sc(target);
            }
        }

    }
}
