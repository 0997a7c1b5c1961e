/*
 * Tests the loader's settings in separate application domains: a server name that comes from a
 * registry value or falls back to a default, and a section handler that empties a hostname
 * placeholder in attribute values and merges a child section's attributes over its parent's. Each
 * read runs through a helper that creates a domain, runs the call, hands the value back through
 * domain data and unloads the domain.
 */
namespace Tests {
    using System;
    using System.Collections;
    using System.Configuration;
    using System.IO;
    using System.Xml;
    using LogicBase.Framework.Loader;
    using Microsoft.Win32;
    using Xunit;

    public class LoaderSettingsTests {
        // Runs the call in a new application domain, so that nothing read before is cached.
        private static object InNewDomain(CrossAppDomainDelegate call, string configurationFile = null) {
            // ApplicationBase reuses the test directory so the tested assembly can load in the new
            // domain; ConfigurationFile points that domain at the temporary configuration when one
            // is given.
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configurationFile };
            AppDomain domain = AppDomain.CreateDomain("Settings", null, setup);
            try {
                domain.DoCallBack(call);
                // The callback stores its value under "result" with SetData, so the value must be
                // serializable to cross domains, as strings and Hashtables are.
                return domain.GetData("result");
            } finally {
                // Unloading in finally discards the domain even when the callback throws, so every
                // call starts with nothing cached.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void ServerNameIsTheRegistryValueWhenSet() {
            CrossAppDomainDelegate serverName = () => AppDomain.CurrentDomain.SetData("result", LogicBaseServerProcess.ServerName);
            // With no registry value set, the built-in default name is returned.
            Assert.Equal("LogicBase 2006 Server Extensions", InNewDomain(serverName));
            // CreateSubKey opens or creates the key under the local machine hive, which may need
            // elevated rights.
            RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\GarreNia.com\LogicBase Server Extensions");
            key.SetValue("ServerName", "Change Server");
            key.Flush();
            try {
                // A fresh domain is needed here, since a value read and cached earlier would hide
                // the change.
                Assert.Equal("Change Server", InNewDomain(serverName));
            } finally {
                // Only the value is removed afterwards; the key created above stays in place.
                key.DeleteValue("ServerName");
                key.Close();
            }
        }

        [Fact]
        public void InfragisticSharedSectionDropsTheHostnameAndKeepsItsParentsAttributes() {
            string config = Path.GetTempFileName();
            File.WriteAllText(config, "<configuration><configSections><section name=\"infragistics.web\" type=\"LogicBase.Framework.Loader.InfragisticSharedConfigurator, LogicBase.Framework.Loader\" /></configSections>"
                + "<infragistics.web styleSetPath=\"http://${hostname}/styles\" enableAppStyling=\"true\" /></configuration>");
            Hashtable section = (Hashtable)InNewDomain(() => AppDomain.CurrentDomain.SetData("result", ConfigurationManager.GetSection("infragistics.web")), config);
            Assert.Equal("http:///styles", section["styleSetPath"]);
            Assert.Equal("true", section["enableAppStyling"]);
            // A child configuration's section, merged over the one read above as its parent.
            XmlDocument child = new XmlDocument();
            child.LoadXml("<infragistics.web enableAppStyling=\"false\" />");
            // The handler is created by reflection from the loader's assembly so that Create can
            // be called directly with a chosen parent.
            IConfigurationSectionHandler handler = (IConfigurationSectionHandler)Activator.CreateInstance(typeof(LoaderBaseClass).Assembly.GetType("LogicBase.Framework.Loader.InfragisticSharedConfigurator"));
            // The parent's Hashtable comes first: child attributes override it and attributes only
            // the parent has are kept.
            Hashtable merged = (Hashtable)handler.Create(section, null, child.DocumentElement);
            Assert.Equal("http:///styles", merged["styleSetPath"]);
            Assert.Equal("false", merged["enableAppStyling"]);
            // The parent is left unchanged, so the merge works on a copy.
            Assert.Equal("true", section["enableAppStyling"]);
        }
    }
}
