using System;

namespace lornerex.App.UI
{
    /// <summary>Marks a UI class as a component that can be described by data (type name and description).</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class dataComponentAttribute : Attribute
    {
        public string TypeName { get; }
        public string Description { get; }

        public dataComponentAttribute(string typeName, string description = "")
        {
            TypeName = typeName;
            Description = description ?? "";
        }
    }

    /// <summary>Marks a property that is part of a component's data description.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class dataPropertyAttribute : Attribute
    {
        public string Name { get; set; }
        public int Order { get; set; }
        public string Description { get; set; }
        public bool EditCaption { get; set; }

        public dataPropertyAttribute() { }

        public dataPropertyAttribute(string name, int order = 0, string description = null, bool editCaption = false)
        {
            Name = name;
            Order = order;
            Description = description;
            EditCaption = editCaption;
        }
    }

    /// <summary>Names the member of a component that holds its child components.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public class dataContainerAttribute : Attribute
    {
        public string Name { get; set; }
        public int Order { get; set; }

        public dataContainerAttribute(string name, int order = 0)
        {
            Name = name;
            Order = order;
        }
    }
}
