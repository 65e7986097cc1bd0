/*
 * Tags a property with one role from SpecialAttributeType, fixed at construction because the
 * setter is private.
 */
using System;

namespace Evolution.Nodes.Shared
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class SpecialAttribute : Attribute
    {
        SpecialAttributeType m_specialType;
        public SpecialAttributeType AttributeType
        {
            get => m_specialType;

            private set => m_specialType = value;
        }
        public SpecialAttribute(SpecialAttributeType attributeType)
        {
            AttributeType = attributeType;
        }
    }

    /// <summary>
    /// Stored as short, with explicit values so each member keeps its number even if members are
    /// reordered.
    /// </summary>
    public enum SpecialAttributeType : short
    {
        Name = 0,
        Description = 1,
        DescriptionShort = 2,
        Category = 3,
        Subcategory = 4
    }
}
