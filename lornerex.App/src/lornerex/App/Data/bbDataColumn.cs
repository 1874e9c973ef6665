/*
 * Describes one table column. It reads a cell from a row object through a custom getter or a
 * reflected property, orders rows with Compare and keeps or drops them with FilterRow, and carries
 * display settings set through chained With methods. Columns are built only by the Create
 * factories. The value type is learned at creation, at the first reflection lookup, or from the
 * first non-null custom-getter result. It fills EnumValues for enum and bool columns and picks
 * FilterType, unless WithFilterType has fixed the type.
 */
using System.Reflection;
using System.Text.Json.Serialization;
using lornerex.App.IO;

namespace lornerex.App.Data;

public class bbDataColumn
{
    /// <summary>
    /// Private, so every column comes from a Create factory, which sets PropertyName and Name.
    /// </summary>
    private bbDataColumn()
    {
    }

    //NOTE : do not share resources - string[], or Action<>, Func<>, or any complex referenced variable because this class is using for cloning...

    public bbConnectedProperty<string>? Caption { get; private set; } = new bbConnectedProperty<string>();
    /// <summary>
    /// 64 is the connected default; WithWidth overrides it through ManualValue.
    /// </summary>
    public bbConnectedProperty<float>? Width { get; private set; } = new bbConnectedProperty<float>(64);

    public string PropertyName { get; private set; } = "";
    /// <summary>
    /// Every Create method replaces this default with the property name or the given name.
    /// </summary>
    public string Name { get; private set; } = Guid.NewGuid().ToString();

    public bbDataSortDirection SortDirection { get; set; } = bbDataSortDirection.Descending;
    public List<object?> EnumValues { get; set; } = new List<object?>();
    public bool IsVisible { get; set; } = true;
    
    /// <summary>
    /// Set only by Create&lt;T&gt;: type detection then waits for the first non-null custom-getter
    /// result, and _lazyTypeDone makes it run once.
    /// </summary>
    private bool _lazyTypeDetect;
    private bool _lazyTypeDone;

    private void ApplyConnection(PropertyInfo propInfo)
    {
        ApplyType(propInfo.PropertyType);
    }

    /// <summary>
    /// EnumValues is filled only while empty, so values given through WithFilterValues or
    /// WithFilterType are kept. Nullable types are unwrapped first. For example, a bool? property
    /// yields [true, false] and FilterType EnumOrBool. A type that matches no branch leaves
    /// FilterType unchanged.
    /// </summary>
    private void ApplyType(Type propType)
    {
        var und = Nullable.GetUnderlyingType(propType) ?? propType;
        if (this.EnumValues.Count == 0)
        {
            if (und.IsEnum)
            {
                foreach (var v in Enum.GetValues(und))
                    this.EnumValues.Add(v);
            }
            else if (und == typeof(bool))
            {
                this.EnumValues.Add(true);
                this.EnumValues.Add(false);
            }
        }

        // _filterTypeManual is set by WithFilterType, so detection never replaces an explicit
        // filter type.
        if (!_filterTypeManual)
        {
            if (und == typeof(DateTime))
            {
                this.FilterType = bbDataFilterType.DateTime;
            }
            else if (und == typeof(int) || und == typeof(long) || und == typeof(float) || und == typeof(double) || und == typeof(decimal) ||
                     und == typeof(short) || und == typeof(uint) || und == typeof(ulong) || und == typeof(ushort) || und == typeof(byte) || und == typeof(sbyte))
            {
                this.FilterType = bbDataFilterType.Number;
            }
            else if (und.IsEnum || und == typeof(bool))
            {
                this.FilterType = bbDataFilterType.EnumOrBool;
            }
            else if (und == typeof(string) || und == typeof(char))
            {
                this.FilterType = bbDataFilterType.String;
            }
        }
    }

    [JsonIgnore]
    public PropertyInfo? PropertyInfo { get; private set; }
    private bool IsWrongProperty { get; set; }

    /// <summary>
    /// The lookup uses the runtime type of the first non-null row and caches the result in
    /// PropertyInfo, so later rows are read through that same PropertyInfo.
    /// </summary>
    private PropertyInfo? GetPropertyInfo(object? obj)
    {
        //NOTE : PropertyInfo.GetValue (READ) can be cached (cannot be serialized)

        if (PropertyInfo != null)
            return PropertyInfo;

        if (obj == null)
            return null;

        // Once a lookup has failed, every later call returns null without reflection, even for
        // rows of another type.
        if (IsWrongProperty)
            return null;
        
        PropertyInfo? pi = obj.GetType().GetProperty(PropertyName);
        if (pi == null)
        {
            IsWrongProperty = true;  //avoid performance lose
            return null;
        }

        // Type-derived settings are applied once, at the first successful lookup.
        ApplyConnection(pi);

        PropertyInfo = pi;
        return pi;
    }

    /// <summary>
    /// Values come from the getter, because GetValue checks CustomGetValue before reflection; rows
    /// that are not a T give null. PropertyName is set to the column name, and type detection is
    /// deferred to the first non-null result.
    /// </summary>
    public static bbDataColumn Create<T>(Func<T, object?> getter, String name)
    {
        if (getter == null) throw new ArgumentNullException(nameof(getter));
        if (String.IsNullOrEmpty(name)) throw new ArgumentException("Column name cannot be empty", nameof(name));

        var col = new bbDataColumn();
        col.PropertyName = name;
        col.Name = name;
        col.CustomGetValue = obj =>
        {
            if (obj is T t)
                return getter(t);
            return null;
        };
        col._lazyTypeDetect = true;
        return col;
    }

    /// <summary>
    /// Resolves the property at once and throws if it is missing, so FilterType and EnumValues are
    /// set before any row is read; a null name leaves Name equal to propertyName.
    /// </summary>
    public static bbDataColumn Create(string propertyName, Type targetType, string? name)
    {
        if (string.IsNullOrEmpty(propertyName))
            throw new ArgumentException("Property name cannot be empty");
        
        if (targetType == null)
            throw new ArgumentNullException(nameof(targetType));

        var pi = targetType.GetProperty(propertyName);
        if (pi == null)
            throw new ArgumentException($"Property '{propertyName}' not found in type '{targetType.Name}'");

        var col = new bbDataColumn();
        col.PropertyName = propertyName;
        col.PropertyInfo = pi;
        col.ApplyConnection(pi);

        col.Name = propertyName;
        if (name != null)
            col.Name = name;

        return col;
    }

    /// <summary>
    /// No type is known here; the property is looked up on the first row passed to GetValue or
    /// SetValue.
    /// </summary>
    public static bbDataColumn Create(string propertyName, string? name)
    {
        if (string.IsNullOrEmpty(propertyName))
            throw new ArgumentException("Property name cannot be empty");

        var col = new bbDataColumn();
        col.PropertyName = propertyName;
        col.PropertyInfo = null;

        col.Name = propertyName;
        if (name != null)
            col.Name = name;

        return col;
    }

    public Func<object?, object?>? CustomGetValue { get; set; }

    /// <summary>
    /// A null row, a missing property or a failing reflected read gives null. Only the reflected
    /// read is wrapped in try; the custom getter is called directly.
    /// </summary>
    public object? GetValue(object? obj)
    {
        if(obj == null)
            return null;

        if (CustomGetValue != null)
        {
            var res = CustomGetValue(obj);
            if (_lazyTypeDetect && !_lazyTypeDone && res != null)
            {
                _lazyTypeDone = true;
                ApplyType(res.GetType());
            }
            return res;
        }
        
        var pi = GetPropertyInfo(obj);

        if (pi == null)
            return null;

        try
        {
            return pi.GetValue(obj);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Always goes through reflection, even when CustomGetValue is set; a null row, a missing
    /// property or a failing write is silently ignored.
    /// </summary>
    public void SetValue(object? obj, object? value)
    {
        if (obj == null)
            return;

        var pi = GetPropertyInfo(obj);

        if (pi == null)
            return;

        try
        {
            pi.SetValue(obj, value);
        }
        catch
        {
            return;
        }
    }

    
    [JsonIgnore]
    public int RawOrder { get; internal set; }
    public int SortOrder { get; internal set; }
    public int GroupOrder { get; internal set; }
    public bool IsFixedSort { get; set; } //fixed sort - constant column positions 
    public bool IsIdentity { get; set; } //NOTE : column defined as an unique ID - described as (id) 
    public bool IsGroup { get; set; } //NOTE : column defined as a group - described as [ ]

    public bbDataFilter_Base? Filter { get; set; }

    public bbDataFilterType FilterType { get; private set; }
        
    public int Compare(object? obj1, object? obj2)
    {
        var v1 = GetValue(obj1);
        var v2 = GetValue(obj2);
        return CompareValues(v1, v2);
    }

    /// <summary>
    /// Nulls sort first. Values of one IComparable type compare directly. Otherwise b is converted
    /// to a's type. For example, int 5 against long 3 converts 3L to 3 and returns a positive
    /// result. When conversion fails or a is not IComparable, both ToString texts are compared
    /// ordinally, ignoring case.
    /// </summary>
    private int CompareValues(object? a, object? b)
    {
        if (a == null && b == null) return 0;
        if (a == null) return -1;
        if (b == null) return 1;

        if (a is IComparable ca && a.GetType() == b.GetType())
            return ca.CompareTo(b);

        // Pokus o provedení porovnání s konverzí na typ známého objektu, jinak porovnání stringu... (DEFAULT)
        if (a is IComparable ca2)
        {
            try
            {
                var converted = Convert.ChangeType(b, a.GetType());
                return ca2.CompareTo(converted);
            }
            catch{}
        }

        return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// No filter keeps every row; otherwise the cell value, possibly null, goes to the filter.
    /// </summary>
    public bool FilterRow(object? obj)
    {
        if(Filter == null)
            return true;

        var val = GetValue(obj);
        return Filter.FilterValue(val);
    }

    
    public bbDataColumnAlignment Alignment { get; set; }
    public bool IsFillWidth { get; set; }

    public bbDataColumn WithIdentity(bool value=true)
    {
        IsIdentity = value;
        return this;
    }

    /// <summary>
    /// Writing ManualValue makes this text override any connected caption.
    /// </summary>
    public bbDataColumn WithCaption(string value)
    {
        Caption.ManualValue = value;
        return this;
    }

    public string? FilterCaption { get; set; }

    public bbDataColumn WithFilterCaption(string value)
    {
        this.FilterCaption = value;
        return this;
    }

    public lornerex.App.Localization.bbLoc? CaptionLoc { get; set; } = null;

    /// <summary>
    /// Re-reads the text from CaptionLoc; does nothing when no localized caption was set.
    /// </summary>
    public void UpdateLocCaption()
    {
        if (CaptionLoc != null)
        {
            Caption.ManualValue = CaptionLoc.GetText();
        }
    }
    /// <summary>
    /// Before bbApp is initialized only the loc is stored; the text is applied later by
    /// UpdateLocCaption.
    /// </summary>
    public bbDataColumn WithCaption(lornerex.App.Localization.bbLoc loc)
    {
        this.CaptionLoc = loc;
        if (bbApp.IsInitialized)
            Caption.ManualValue = loc.GetText();
        return this;
    }

    public bbDataColumn WithWidth(float value)
    {
        this.Width.ManualValue = value;
        return this;
    }

    public bbDataColumn WithFixedSort(bool isFixed = true)
    {
        this.IsFixedSort = isFixed;
        return this;
    }

    public bbDataColumn WithFillWidth(bool value=true)
    {
        this.IsFillWidth = value;
        return this;
    }

    public bbDataColumn WithVisibility(bool value = true)
    {
        this.IsVisible = value;
        return this;
    }

    public bbDataColumn WithGroup(bool value = true)
    {
        this.IsGroup = value;
        return this;
    }

    public bbDataColumn WithSort(bbDataSortDirection order)
    {
        this.SortDirection = order;
        return this;
    }

    public bbDataColumn WithFilter(bbDataFilter_Base filter)
    {
        this.Filter = filter;
        return this;
    }

    public bbDataColumn WithAlignment(bbDataColumnAlignment alignment)
    {
        this.Alignment = alignment;
        return this;
    }

    /// <summary>
    /// Replaces the list. Because ApplyType fills only an empty list, these values survive type
    /// detection, unless none are passed.
    /// </summary>
    public bbDataColumn WithFilterValues(params object?[] values)
    {
        this.EnumValues.Clear();
        this.EnumValues.AddRange(values);
        return this;
    }

    /// <summary>
    /// A null enumType keeps the current EnumValues. A type that is neither enum nor bool clears
    /// the list and leaves it empty.
    /// </summary>
    public bbDataColumn WithFilterType(bbDataFilterType type, Type? enumType = null)
    {
        this.FilterType = type;
        _filterTypeManual = true;
        if (enumType != null)
        {
            this.EnumValues.Clear();
            var und = Nullable.GetUnderlyingType(enumType) ?? enumType;
            if (und.IsEnum)
            {
                foreach (var v in Enum.GetValues(und))
                    this.EnumValues.Add(v);
            }
            else if (und == typeof(bool))
            {
                this.EnumValues.Add(true);
                this.EnumValues.Add(false);
            }
        }
        return this;
    }

    private bool _filterTypeManual;

    /// <summary>
    /// Unlike Create&lt;T&gt;, this enables no lazy type detection, and from now on GetValue never
    /// uses reflection for this column.
    /// </summary>
    public bbDataColumn WithGetValue<T>(Func<T, object?> getter)
    {
        this.CustomGetValue = obj =>
        {
            if (obj is T t) return getter(t);
            return null;
        };
        return this;
    }
}
