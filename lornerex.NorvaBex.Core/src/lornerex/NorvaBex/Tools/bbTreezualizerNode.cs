/*
 * Turns any object into a tree of display nodes whose text is "name separator value". The
 * constructor stores the data, name, value and separator, then calls BuildNodes, which fills the
 * children at once. An enumerable gets one child per item. Any other object gets one child per
 * public property or field that carries bbTreezNodeAttribute. Each child's constructor repeats the
 * process on its own data, so the whole subtree is built in one recursive pass.
 */
namespace lornerex.NorvaBex.Tools;


public class bbTreezualizerNode
{
    string nodeName;
    string nodeValue;
    object nodeData;

    /// <summary>
    /// Appends Name, then the separator only when both Name and Value are set, then Value. For
    /// example, with Name "Count", Value "3" and separator " = ", the appended text is "Count = 3".
    /// A node with neither set adds nothing to the d.hb.돏() start text.
    /// </summary>
    public override string ToString()
    {
        var _value = d.hb.돏();
        if ((Name != null))
        {
            _value += Name;
        }
        if ((Value != null))
        {
            if ((Name != null))
            {
                _value += ValueSeparator;
            }
            _value += Value;
        }
        return _value;
    }
    /// <summary>
    /// The constructor always assigns ValueSeparator, so this initial value is overwritten on every
    /// instance.
    /// </summary>
    private string valueSeparator = d.hb.뎎();
    System.Collections.Generic.List<bbTreezualizerNode> nodes = new();
    /// <summary>
    /// Children are built here and only here, so setting Data later does not rebuild Nodes. The " =
    /// " default applies only to callers that omit the argument; children created inside this class
    /// pass d.hb.뎎() instead.
    /// </summary>
    public bbTreezualizerNode(object data, string name, string value, string valueSeparator = " = ")
    {
        nodeData = data;
        nodeName = name;
        Value = value;
        ValueSeparator = valueSeparator;
        BuildNodes();
    }
    public string Name
    {
        get
        {
            return nodeName;
        }
        set
        {
            nodeName = value;
        }
    }
    public string Value
    {
        get
        {
            return nodeValue;
        }
        set
        {
            nodeValue = value;
        }
    }
    public string ValueSeparator
    {
        get
        {
            return valueSeparator;
        }
        set
        {
            this.valueSeparator = value;
        }
    }
    /// <summary>
    /// Replacing the list discards the built children. Nothing regenerates them from Data.
    /// </summary>
    public System.Collections.Generic.List<bbTreezualizerNode> Nodes
    {
        get
        {
            return nodes;
        }
        set
        {
            nodes = value;
        }
    }
    public object Data
    {
        get
        {
            return nodeData;
        }
        set
        {
            nodeData = value;
        }
    }
    /// <summary>
    /// Stops at the first item, so cost does not depend on collection size. It returns true for
    /// null and for a collection with no items.
    /// </summary>
    bool IsEmpty(System.Collections.IEnumerable a)
    {
        if (a != null)
        {
#pragma warning disable 168
#pragma warning disable 219
            foreach (var x in a)
            {
                return false;
            }
#pragma warning restore 219
#pragma warning restore 168
        }
        return true;
    }
    void AddValue(object a)
    {
        if ((a == null))
        {
            return;
        }
        if (((a is System.Collections.IEnumerable) && IsEmpty((a as System.Collections.IEnumerable))))
        {
            return;
        }
        var _value = a.ToString();
        bbTreezualizerNode node = new(a, null, _value, d.hb.뎎());
        Nodes.Add(node);
    }
    /// <summary>
    /// One child per item, each built recursively from that item. A null item gets a node with no value.
    /// </summary>
    void AddItems(System.Collections.IEnumerable a)
    {
        foreach (var x in a)
        {
            bbTreezualizerNode node = new(x, null, x?.ToString(), d.hb.뎎());
            Nodes.Add(node);
        }
    }
    /// <summary>
    /// Null members and enumerable members with no items are dropped, so they produce no child at
    /// all. Without ShowValue the child has a name but a null value.
    /// </summary>
    void AddMember(object a, bbTreezNodeAttribute b, System.Reflection.MemberInfo c)
    {
        if ((a == null))
        {
            return;
        }
        if (((a is System.Collections.IEnumerable) && IsEmpty((a as System.Collections.IEnumerable))))
        {
            return;
        }
        var _name = b.Name;
        string _value = null;
        var _valueSeparator = d.hb.뎎();
        if (b.ValueSeparator != null)
        {
            _valueSeparator = b.ValueSeparator;
        }
        if (b.ShowValue)
        {
            // All properties are scanned without a break, so when several carry the same
            // bbTreezNameAttribute name, the last one wins. If none matches, _value stays null and
            // only the name is shown.
            if (b.ValueTreezName != null)
            {
                var p = a.GetType().GetProperties();
                System.Reflection.PropertyInfo prop = null;
                foreach (var j in p)
                {
                    var tna = System.Reflection.CustomAttributeExtensions.GetCustomAttribute<bbTreezNameAttribute>(j);
                    if ((tna != null))
                    {
                        if ((tna.Name == b.ValueTreezName))
                        {
                            prop = j;
                        }
                    }
                }
                if ((prop != null))
                {
                    var v = prop.GetValue(a);
                    if ((v != null))
                    {
                        _value = v.ToString();
                    }
                    else
                    {
                        _value = d.hb.뎋();
                    }
                }
            }
            else
            {
                _value = a.ToString();
            }
        }
        var node = new bbTreezualizerNode(a, _name, _value, _valueSeparator);
        Nodes.Add(node);
    }
    /// <summary>
    /// Properties are added before fields, each in reflection order. Attribute lookup includes
    /// inherited attributes. Members without the attribute are ignored.
    /// </summary>
    void AddMembers(object a)
    {
        var properties = a.GetType().GetProperties();
        foreach (var x in properties)
        {
            var attribute = System.Reflection.CustomAttributeExtensions.GetCustomAttribute<bbTreezNodeAttribute>(x, true);
            if ((attribute != null))
            {
                var v = x.GetValue(a);
                AddMember(v, attribute, x);
            }
        }
        var fields = a.GetType().GetFields();
        foreach (var y in fields)
        {
            var attribute = System.Reflection.CustomAttributeExtensions.GetCustomAttribute<bbTreezNodeAttribute>(y, true);
            if ((attribute != null))
            {
                var v = y.GetValue(a);
                AddMember(v, attribute, y);
            }
        }
    }
    /// <summary>
    /// The enumerable check comes first, so a collection's own attributed members are never listed.
    /// A string also counts as enumerable, so a string's children are its characters.
    /// </summary>
    void BuildNodes()
    {
        if ((Data == null))
        {
            return;
        }
        if ((Data is System.Collections.IEnumerable))
        {
            AddItems((Data as System.Collections.IEnumerable));
            return;
        }
        AddMembers(Data);
    }
}
