using System;
using System.IO;
using System.Xml;

namespace Flexivert
{
    /// <summary>
    /// The user's preferences, kept in config/settings.xml as one element per setting. A missing
    /// file or element gives the default.
    /// </summary>
    class Settings
    {
        readonly string file;

        public string DefaultGraphFactory = "";
        public string DefaultScriptLanguage = "";
        public string DefaultDisplayGraphPlotter = "";
        public string DefaultPrintGraphPlotter = "";
        public bool CheckForUpdates;
        public bool NoPausing;
        public bool EdgeDots = true;
        public bool DisplayXY;
        public bool UndirectedDefault;

        public Settings(string file)
        {
            this.file = file;
            if (!File.Exists(file))
                return;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(file);
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
            {
                System.Reflection.FieldInfo f = GetType().GetField(n.Name);
                if (f != null)
                    f.SetValue(this, f.FieldType == typeof(bool) ? (object)bool.Parse(n.InnerText) : n.InnerText.Trim());
            }
        }

        public void Save()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("settings"));
            foreach (System.Reflection.FieldInfo f in GetType().GetFields())
            {
                root.AppendChild(doc.CreateElement(f.Name)).InnerText = Convert.ToString(f.GetValue(this));
            }
            doc.Save(file);
        }
    }
}
