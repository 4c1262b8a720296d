/*
 * Keeps lists of MAC entries and adapter names in one XML file under the user's InternetCache
 * folder and reads them back. Each save method first makes sure the folder and file exist, calling
 * createFile to write a skeleton Data root when the file is missing. It then loads the whole
 * document, replaces its own kind of child elements inside the first SavedData element under Data,
 * and writes the document back. The load methods return an empty array when the file is missing.
 * Otherwise they collect matching elements, comparing names case-insensitively through ToLower.
 * Every method builds its file path from the shared static path and filename fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace MAC_Switcher
{
    public static partial class clsSettings
    {
        /// <summary>
        /// The data folder is the InternetCache special folder plus a MAC-Switcher subfolder; each
        /// method reaches the file as this folder, a backslash and filename.
        /// </summary>
        private static readonly string DATAPATH = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache) + "\\MAC-Switcher";
        private const string FILENAME = "MAC-Switcher.xml";

        private static string filename = FILENAME;

        private static string path = DATAPATH;

        /// <summary>
        /// One stored entry: saveMACs writes adresse as an Adresse element and beschreibung as a
        /// Beschr element inside a MAC element, and loadMACs reads them back the same way.
        /// </summary>
        public struct MAC
        {
            public string adresse;
            public string beschreibung;
            public MAC(string adr, string beschr)
            {
                adresse = adr;
                beschreibung = beschr;
            }
        }

        /// <summary>
        /// One stored entry: saveAdapter writes name as the text of a Name element inside an
        /// Adapter element.
        /// </summary>
        public struct Adapter
        {
            public string name;
            public Adapter( string _name)
            {
                name = _name;
            }
        }

        public class Settings
        {
        }

        /// <summary>
        /// Removes every child of the first Settings element under Data, including the empty
        /// SavedData that createFile places there, then saves the file.
        /// </summary>
        public static void saveSettings(Settings settings)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (!File.Exists(path + "\\" + filename))
            {
                createFile();
            }

            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities named in the file.
            xmldoc.XmlResolver = null;
            xmldoc.Load(path + "\\" + filename);
            foreach (XmlNode node1 in xmldoc.ChildNodes)
            {
                // Only children of the document node are checked, so Data must be the root
                // element; "Data", "data" or "DATA" all match.
                if (node1.Name.ToLower() == "data")
                {
                    foreach (XmlNode node2 in node1.ChildNodes)
                    {
                        if (node2.Name.ToLower() == "settings")
                        {
                            // Removing from the live ChildNodes list shifts later indexes;
                            // counting down keeps each remaining index valid, e.g. with three
                            // children it removes index 2, then 1, then 0.
                            for (int i = node2.ChildNodes.Count - 1; i >= 0; i--)
                            {
                                node2.RemoveChild(node2.ChildNodes[i]);
                            }

                            break;
                        }
                    }
                }
            }

            // The document is written back even when no Data or Settings element was found,
            // leaving its content unchanged.
            xmldoc.Save(path + "\\" + filename);
        }

        /// <summary>
        /// Returns a new Settings object; when the file exists, the children of each Settings
        /// element are visited, but no value is copied into the result.
        /// </summary>
        public static Settings loadSettings()
        {
            Settings settings;
            settings = new Settings();

            if (File.Exists(path + "\\" + filename))
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(path + "\\" + filename);
                foreach (XmlNode node1 in xmldoc.ChildNodes)
                {
                    if (node1.Name.ToLower() == "data")
                    {
                        foreach (XmlNode node2 in node1.ChildNodes)
                        {
                            if (node2.Name.ToLower() == "settings")
                            {
                                foreach (XmlNode node3 in node2.ChildNodes)
                                {
                                }
                            }
                        }
                    }
                }
            }

            return settings;
        }

        /// <summary>
        /// Replaces all Adapter children of the first SavedData element and leaves its other
        /// children, such as MAC elements, in place, so saveAdapter and saveMACs can share that
        /// element.
        /// </summary>
        public static void saveAdapter(Adapter[] adapter)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (!File.Exists(path + "\\" + filename))
            {
                createFile();
            }

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load(path + "\\" + filename);
            foreach (XmlNode node1 in xmldoc.ChildNodes)
            {
                if (node1.Name.ToLower() == "data")
                {
                    foreach (XmlNode node2 in node1.ChildNodes)
                    {
                        if (node2.Name.ToLower() == "saveddata")
                        {
                            // Matches are gathered first and removed afterwards, because removing
                            // nodes while a foreach walks the same ChildNodes list would change
                            // the collection under the enumerator.
                            List<XmlNode> delnodes = new List<XmlNode>();
                            foreach (XmlNode node3 in node2.ChildNodes)
                            {
                                if (node3.Name.ToLower() == "adapter")
                                {
                                    delnodes.Add(node3);
                                }
                            }
                            foreach (XmlNode delnode in delnodes)
                            {
                                node2.RemoveChild(delnode);
                            }

                            // New elements go after any remaining children. For example, adapters
                            // "A" and "B" become two Adapter elements, each with a Name child
                            // holding "A" or "B". An empty array leaves no Adapter elements, and a
                            // null array throws here before Save, so the file keeps its old
                            // content.
                            foreach (Adapter a in adapter)
                            {
                                XmlNode newAdapter = xmldoc.CreateElement("Adapter");
                                node2.AppendChild(newAdapter);
                                XmlNode NameNode = xmldoc.CreateElement("Name");
                                NameNode.InnerText = a.name;
                                newAdapter.AppendChild(NameNode);
                            }

                            // Only the first SavedData element under Data is rewritten.
                            break;
                        }
                    }
                }
            }

            xmldoc.Save(path + "\\" + filename);
        }

        /// <summary>
        /// Collects Adapter elements from every SavedData element directly under Data, in document
        /// order; a missing file gives an empty array.
        /// </summary>
        public static Adapter[] loadAdapter()
        {
            List<Adapter> adapter = new List<Adapter>();
            if (File.Exists(path + "\\" + filename))
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(path + "\\" + filename);
                foreach (XmlNode node1 in xmldoc.ChildNodes)
                {
                    if (node1.Name.ToLower() == "data")
                    {
                        foreach (XmlNode node2 in node1.ChildNodes)
                        {
                            if (node2.Name.ToLower() == "saveddata")
                            {
                                foreach (XmlNode node3 in node2.ChildNodes)
                                {
                                    if (node3.Name.ToLower() == "adapter")
                                    {
                                        // Starts from the default struct, so name stays null when
                                        // the element has no Name child; with several Name
                                        // children, the last one wins.
                                        Adapter a = new Adapter();
                                        foreach (XmlNode node4 in node3.ChildNodes)
                                        {
                                            if (node4.Name.ToLower() == "name")
                                            {
                                                a.name = node4.InnerText;
                                            }
                                        }
                                        
                                        adapter.Add(a);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return adapter.ToArray();
        }

        /// <summary>
        /// Works the same way as saveAdapter, but replaces MAC children of the first SavedData
        /// element and leaves Adapter elements there untouched.
        /// </summary>
        public static void saveMACs(MAC[] macs)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (!File.Exists(path + "\\" + filename))
            {
                createFile();
            }

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load(path + "\\" + filename);
            foreach (XmlNode node1 in xmldoc.ChildNodes)
            {
                if (node1.Name.ToLower() == "data")
                {
                    foreach (XmlNode node2 in node1.ChildNodes)
                    {
                        if (node2.Name.ToLower() == "saveddata")
                        {
                            List<XmlNode> delnodes = new List<XmlNode>();
                            foreach (XmlNode node3 in node2.ChildNodes)
                            {
                                if (node3.Name.ToLower() == "mac")
                                {
                                    delnodes.Add(node3);
                                }
                            }
                            foreach(XmlNode delnode in delnodes)
                            {
                                node2.RemoveChild(delnode);
                            }

                            // Each entry becomes a MAC element holding Adresse and then Beschr.
                            // Two entries give two MAC elements appended after the remaining
                            // children. A null array throws before Save.
                            foreach( MAC mac in macs)
                            {
                                XmlNode newMAC = xmldoc.CreateElement("MAC");
                                node2.AppendChild(newMAC);
                                XmlNode AdresseNode = xmldoc.CreateElement("Adresse");
                                AdresseNode.InnerText = mac.adresse;
                                newMAC.AppendChild(AdresseNode);
                                XmlNode BeschrNode = xmldoc.CreateElement("Beschr");
                                BeschrNode.InnerText = mac.beschreibung;
                                newMAC.AppendChild(BeschrNode);
                            }

                            break;
                        }
                    }
                }
            }

            xmldoc.Save(path + "\\" + filename);
        }

        /// <summary>
        /// Gathers MAC elements from every SavedData element directly under Data; a missing file
        /// gives an empty array.
        /// </summary>
        public static MAC[] loadMACs()
        {
            List<MAC> macs = new List<MAC>();
            if (File.Exists(path + "\\" + filename))
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.Load(path + "\\" + filename);
                foreach (XmlNode node1 in xmldoc.ChildNodes)
                {
                    if (node1.Name.ToLower() == "data")
                    {
                        foreach (XmlNode node2 in node1.ChildNodes)
                        {
                            if (node2.Name.ToLower() == "saveddata")
                            {
                                foreach (XmlNode node3 in node2.ChildNodes)
                                {
                                    if (node3.Name.ToLower() == "mac")
                                    {
                                        // A missing Adresse or Beschr child leaves that field
                                        // null, other child elements are ignored, and a repeated
                                        // child overwrites the earlier value.
                                        MAC mac = new MAC();
                                        foreach (XmlNode node4 in node3.ChildNodes)
                                        {
                                            if (node4.Name.ToLower() == "adresse")
                                            {
                                                mac.adresse = node4.InnerText;
                                            }
                                            if (node4.Name.ToLower() == "beschr")
                                            {
                                                mac.beschreibung = node4.InnerText;
                                            }
                                        }
                                        macs.Add(mac);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return macs.ToArray();
        }

        /// <summary>
        /// Writes &lt;Data&gt;&lt;SavedData /&gt;&lt;Settings&gt;&lt;SavedData
        /// /&gt;&lt;/Settings&gt;&lt;/Data&gt; with no XML declaration. It is called only after
        /// File.Exists returned false, so FileMode.Append creates a new file here.
        /// </summary>
        private static void createFile()
        {
            Stream xmlStream = new FileStream(path + "\\" + filename, FileMode.Append);
            XmlTextWriter xmlWriter = new XmlTextWriter(xmlStream, Encoding.UTF8);
            xmlWriter.Indentation = 3;
            xmlWriter.WriteStartElement("Data");
            xmlWriter.WriteStartElement("SavedData");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("Settings");
            xmlWriter.WriteStartElement("SavedData");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.Flush();
            // Closing the writer writes out any buffered text; the stream is closed explicitly
            // afterwards.
            xmlWriter.Close();
            xmlStream.Close();
        }
    }
}
