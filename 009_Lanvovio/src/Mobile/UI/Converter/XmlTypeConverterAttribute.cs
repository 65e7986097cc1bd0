/*
 * Marks a property with the converter type the XML loader uses to turn an attribute string into
 * the property's value. The constructor rejects any type not implementing IXmlTypeConverter, and
 * CreateConverter builds a new instance on each call.
 */
using System;
using System.Reflection;

namespace Lanvovio.Mobile.UI.Converter
{
    /// <summary>
    /// Specify an XmlTypeConverter
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class XmlTypeConverterAttribute : Attribute
    {
        public Type Converter { get; private set; }

        public XmlTypeConverterAttribute(Type converter)
        {
            if (!typeof(IXmlTypeConverter).IsAssignableFrom(converter))
                throw new ArgumentException("Converter does not inherit from XmlTypeConverter");
            Converter = converter;
        }

        public IXmlTypeConverter CreateConverter()
        {
            return (IXmlTypeConverter)Activator.CreateInstance(Converter);
        }
    }
}
