/*
 * Stores application settings in an XML file of name and value pairs. Reading loads the file and
 * gives each property its stored text, or leaves the property at its default when no entry exists.
 * Writing loads the file again, replaces only the changed values and rewrites the whole file.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Market_Customers
{
    /// <summary>
    /// Keeps the user settings in user_settings.xml in the working folder, one element per
    /// setting holding its serialized value, so they last across starts.
    /// </summary>
    public class MySettingsProvider : SettingsProvider
    {
        /// <summary>
        /// The file name is relative, so it resolves against the current working folder.
        /// </summary>
        const string FileName = "user_settings.xml";

        public override string ApplicationName { get => "Market_Customers"; set { } }

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name ?? nameof(MySettingsProvider), config);
        }

        static Dictionary<string, string> Load()
        {
            if (!File.Exists(FileName))
                return new Dictionary<string, string>();
            // A repeated or missing name attribute makes ToDictionary throw.
            return XElement.Load(FileName).Elements("setting")
                .ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            Dictionary<string, string> stored = Load();
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                var value = new SettingsPropertyValue(property);
                if (stored.TryGetValue(property.Name, out string serialized))
                    value.SerializedValue = serialized;
                // Marked clean so that values which were only read are not written back.
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // The file is loaded again so that stored entries absent from the collection are kept.
            Dictionary<string, string> stored = Load();
            foreach (SettingsPropertyValue value in collection)
            {
                if (value.IsDirty)
                    stored[value.Name] = value.SerializedValue as string;
            }
            new XElement("settings", stored.Select(s => new XElement("setting", new XAttribute("name", s.Key), s.Value)))
                .Save(FileName);
        }
    }
}
