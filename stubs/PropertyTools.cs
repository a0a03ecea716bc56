// Stand-in for the PropertyTools.DataAnnotations attributes that the library puts on its
// settings and recipes. They carry metadata for a property grid only.
using System;

namespace PropertyTools.DataAnnotations
{
    public enum SelectorStyle
    {
        Auto = 0,
        ComboBox,
        DropDown,
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class SelectorStyleAttribute : Attribute
    {
        public SelectorStyle SelectorStyle { get; }
        public SelectorStyleAttribute(SelectorStyle selectorStyle) { SelectorStyle = selectorStyle; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class BrowsableAttribute : Attribute
    {
        public bool Browsable { get; }
        public BrowsableAttribute(bool browsable) { Browsable = browsable; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class CategoryAttribute : Attribute
    {
        public string Category { get; }
        public CategoryAttribute(string category) { Category = category; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DescriptionAttribute : Attribute
    {
        public string Description { get; }
        public DescriptionAttribute(string description) { Description = description; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DisplayNameAttribute : Attribute
    {
        public string DisplayName { get; }
        public DisplayNameAttribute(string displayName) { DisplayName = displayName; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ConverterAttribute : Attribute
    {
        public Type ConverterType { get; }
        public ConverterAttribute(Type converterType) { ConverterType = converterType; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DirectoryPathAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class InputFilePathAttribute : Attribute { }
}
