// Stand-in for the maker's BambooAppControl assembly, which cannot be had: the session that makes the
// data factory and keeps the program's options as string pairs in options.xml in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace BambooAppControl
{
    public class CtrlSession
    {
        /// <summary>What an unset option reads as: the values the program's Reset gives them.</summary>
        private static readonly Dictionary<string, string> defaults = new Dictionary<string, string>
        {
            { "UseTrayIcon", "TRUE" }, { "DisableTrayIconBubble", "FALSE" }, { "ExecutionPriority", "2" }, { "MaxLog", "10" }
        };

        private readonly Dictionary<string, string> options = new Dictionary<string, string>();
        private readonly string file;

        public CtrlSession()
        {
            DataFactory = new BambooData.DataFactory();
            file = Path.Combine(BambooData.DataFactory.DataFolder, "options.xml");
            if (File.Exists(file))
                foreach (XElement e in XElement.Load(file).Elements("option"))
                    options[(string)e.Attribute("key")] = (string)e.Attribute("value") ?? "";
        }

        /// <summary>The BambooData.DataFactory this session made.</summary>
        public object DataFactory { get; private set; }

        public string this[string key]
        {
            get { return get_Options(key); }
            set { set_Options(key, value); }
        }

        public string get_Options(string key)
        {
            string value;
            lock (options)
                if (options.TryGetValue(key, out value)) return value;
            return defaults.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>Sets an option (null unsets it) and writes the whole store to options.xml.</summary>
        public void set_Options(string key, string value)
        {
            lock (options)
            {
                if (value == null) options.Remove(key);
                else options[key] = value;
                XElement root = new XElement("options");
                foreach (KeyValuePair<string, string> p in options)
                    root.Add(new XElement("option", new XAttribute("key", p.Key), new XAttribute("value", p.Value)));
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                root.Save(file);
            }
        }
    }
}
