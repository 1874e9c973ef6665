/*
 * Builds comma-separated "name: value" text from an object's fields, from explicit key-value pairs
 * and from value lists, skipping default values unless asked. A flag tracks whether the current
 * line already holds an entry, so separators appear only between entries, and WithNewLine starts a
 * fresh line. Build returns the text so far.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using XLog;

namespace BB.Utils
{
    public class ClassDescriptionBuilder
    {
        private readonly StringBuilder _builder;
        /// <summary>
        /// True once the current line holds an entry; decides whether the next entry gets a ", "
        /// prefix.
        /// </summary>
        private bool _dirty;

        public ClassDescriptionBuilder()
        {
            _builder = new StringBuilder();
        }

        public ClassDescriptionBuilder AutoDescribe(object describedClass, bool showDefaultValues = false)
        {
            // GetRuntimeFields includes non-public fields, so backing fields of auto-properties
            // appear under their generated names.
            IEnumerable<FieldInfo> fieldInfoList = describedClass.GetType().GetRuntimeFields();
            foreach (FieldInfo fieldInfo in fieldInfoList)
            {
                WithKeyValue(fieldInfo, describedClass, showDefaultValues);
            }

            return this;
        }

        public ClassDescriptionBuilder WithKeyValue(FieldInfo runtimeField, object objectValue, bool showDefaultValues = false)
        {
            Type type;
            object value;

            type = runtimeField.FieldType;
            value = runtimeField.GetValue(objectValue);

            // A field is written when its value differs from its type's default, or always with
            // showDefaultValues; an int 0 or a null string is skipped by default.
            if (IsObjectHaveDefaultValue(value, type) == false ||
                showDefaultValues == true)
            {
                if (_dirty == true)
                {
                    _builder.Append(", ");
                }
                _builder.Append($"{runtimeField.Name}: {value}");
                _dirty = true;
            }

            return this;
        }

        public ClassDescriptionBuilder WithKeyValue<T>(string key, T value, bool showDefaultValues = false)
        {
            var o = (object)value;
            // A null value is never written, even with showDefaultValues.
            if (o == null)
            {
                return this;
            }
            if (o.Equals(default(T)) == false ||
                showDefaultValues == true)
            {
                if (_dirty == true)
                {
                    _builder.Append(", ");
                }
                _builder.Append($"{key}: {o}");
                _dirty = true;
            }
            return this;
        }

        /// <summary>
        /// The games' form (multiline:); the description stays one line, so the pair is added as above.
        /// </summary>
        public ClassDescriptionBuilder WithKeyValue<T>(string key, T value, bool multiline, bool showDefaultValues = false)
        {
            return WithKeyValue(key, value, showDefaultValues);
        }

        public ClassDescriptionBuilder WithValues<T>(string key, IEnumerable<T> values)
        {
            if (values != null)
            {
                if (_dirty == true)
                {
                    _builder.Append(", ");
                }
                _builder.Append(key + ": [");
                // Despite its name, first turns true after the first element and then gives each
                // later element a ", " prefix, giving [1, 2, 3]. A null list adds nothing; an
                // empty one adds "key: []".
                bool first = false;
                foreach (T value in values)
                {
                    if (first == true)
                    {
                        _builder.Append(", ");
                    }
                    _builder.Append(value);
                    first = true;
                }
                _builder.Append("]");
                _dirty = true;
            }

            return this;
        }

        public ClassDescriptionBuilder WithNewLine()
        {
            _builder.Append(System.Environment.NewLine);
            // Resetting the flag keeps the new line from starting with a separator.
            _dirty = false;
            return this;
        }

        public string Build()
        {
            return _builder.ToString();
        }

        private bool IsObjectHaveDefaultValue(object value, Type objectType)
        {
            if (objectType.GetTypeInfo().IsValueType == true &&
                value != null)
            {
                // A boxed value counts as default when it equals a fresh default instance of its
                // type, such as 0 for int; a reference type counts as default only when null.
                return value.Equals(Activator.CreateInstance(objectType));
            }

            return value == null;
        }
    }
}
