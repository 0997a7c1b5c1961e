/*
 * Builds a configuration section as a Hashtable of the section element's attributes, layered over
 * a copy of the parent's values, with every ${hostname} token removed from each value.
 */
namespace LogicBase.Framework.Loader
{
    using System;
    using System.Xml;
    using System.Configuration;
    using System.Collections;

    /// <summary>
    /// InfragisticSharedConfigurator
    /// </summary>
    class InfragisticSharedConfigurator : IConfigurationSectionHandler
	{
		public object Create(object parent, object context, XmlNode section) {
			Hashtable result = (parent == null) ? new Hashtable() : new Hashtable((IDictionary) parent);

			foreach(XmlAttribute attr in section.Attributes) {
				result[attr.Name] = attr.Value.Replace("${hostname}", string.Empty);
			}
			
			return result;
		}
	}
}
