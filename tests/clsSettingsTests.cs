/*
 * Exercises the clsSettings save and load functions against their XML data file, with each test
 * starting in a fresh temporary current directory that Dispose restores and deletes. The tests
 * check that saving MACs or adapters replaces only that list, that saveSettings empties the
 * Settings node while keeping saved data, and that loads without a file return empty results and
 * create nothing.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;
using static MAC_Switcher.clsSettings;

namespace MAC_Switcher.Tests
{
    // One class, so that the tests, which each change the current directory, do not run in parallel.
    public class clsSettingsTests : IDisposable
    {
        // On Linux the Internet cache folder is empty, so the data file lands under the current
        // directory with the backslashes as part of its name.
        private const string DATAFILE = "\\MAC-Switcher\\MAC-Switcher.xml";

        /// <summary>
        /// Captured before the constructor changes directory, so Dispose can return to it.
        /// </summary>
        private readonly string oldDir = Directory.GetCurrentDirectory();
        private readonly DirectoryInfo tempDir = Directory.CreateTempSubdirectory();

        public clsSettingsTests()
        {
            Directory.SetCurrentDirectory(tempDir.FullName);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(oldDir);
            // Recursive, since saves leave the data file inside the directory.
            tempDir.Delete(true);
        }

        [Fact]
        public void saveMACs_replaces_MACs_and_keeps_adapters()
        {
            saveAdapter(new[] { new Adapter("Ethernet"), new Adapter("WLAN") });
            saveMACs(new[] { new MAC("00-00-00-00-00-01", "Old") });
            // The second save must replace the first MAC list rather than append to it.
            saveMACs(new[] { new MAC("00-11-22-33-44-55", "Office"), new MAC("02-AA-BB-CC-DD-EE", "Laptop") });

            Assert.Equal(new[] { new MAC("00-11-22-33-44-55", "Office"), new MAC("02-AA-BB-CC-DD-EE", "Laptop") }, loadMACs());
            Assert.Equal(new[] { new Adapter("Ethernet"), new Adapter("WLAN") }, loadAdapter());
        }

        [Fact]
        public void saveAdapter_replaces_adapters_and_keeps_MACs()
        {
            saveMACs(new[] { new MAC("00-11-22-33-44-55", "Office"), new MAC("02-AA-BB-CC-DD-EE", "Laptop") });
            saveAdapter(new[] { new Adapter("Old") });
            saveAdapter(new[] { new Adapter("Ethernet"), new Adapter("WLAN") });

            Assert.Equal(new[] { new Adapter("Ethernet"), new Adapter("WLAN") }, loadAdapter());
            Assert.Equal(new[] { new MAC("00-11-22-33-44-55", "Office"), new MAC("02-AA-BB-CC-DD-EE", "Laptop") }, loadMACs());
        }

        [Fact]
        public void saveSettings_empties_Settings_and_keeps_saved_data()
        {
            saveMACs(new[] { new MAC("00-11-22-33-44-55", "Office"), new MAC("02-AA-BB-CC-DD-EE", "Laptop") });
            saveAdapter(new[] { new Adapter("Ethernet"), new Adapter("WLAN") });
            // Loading and then saving settings, as Program does, must clear the Settings children
            // yet leave SavedData intact.
            saveSettings(loadSettings());

            XmlDocument xmldoc = new XmlDocument();
            // Reads the raw file through the same relative DATAFILE path that the code under test
            // writes to.
            xmldoc.Load(DATAFILE);
            Assert.Empty(xmldoc.SelectSingleNode("/Data/Settings").ChildNodes);
            Assert.Equal(2, loadMACs().Length);
            Assert.Equal(2, loadAdapter().Length);
            Assert.NotNull(loadSettings());
        }

        [Fact]
        public void loads_without_file_are_empty_and_missing_fields_are_null()
        {
            Assert.Empty(loadMACs());
            Assert.Empty(loadAdapter());
            Assert.NotNull(loadSettings());
            // Loading must not create the data file, so the temporary directory stays empty.
            Assert.Empty(tempDir.GetFileSystemInfos());

            // A MAC without Beschreibung and an empty Adapter element show that missing fields
            // load as null instead of failing.
            File.WriteAllText(DATAFILE, "<Data><SavedData><MAC><Adresse>00-11-22-33-44-55</Adresse></MAC><Adapter /></SavedData></Data>");
            Assert.Equal(new[] { new MAC("00-11-22-33-44-55", null) }, loadMACs());
            Assert.Equal(new[] { new Adapter(null) }, loadAdapter());
        }
    }
}
