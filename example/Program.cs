/*
 * Stores command-line MAC entries and adapter names through clsSettings, then prints every saved
 * MAC and adapter, so a run without arguments only lists what is stored.
 */
using System;
using System.Collections.Generic;
using static MAC_Switcher.clsSettings;

// Each argument ADDRESS=DESCRIPTION is a MAC entry, any other argument an adapter name.
if (args.Length > 0)
{
    List<MAC> macs = new List<MAC>();
    List<Adapter> adapter = new List<Adapter>();
    foreach (string arg in args)
    {
        // Splitting at the first '=' keeps later ones in the description, so "AA=Home=1" gives
        // address "AA" and description "Home=1".
        int i = arg.IndexOf('=');
        if (i >= 0)
        {
            macs.Add(new MAC(arg.Substring(0, i), arg.Substring(i + 1)));
        }
        else
        {
            adapter.Add(new Adapter(arg));
        }
    }
    // Both lists are saved even when empty, so a run given only adapter names replaces the saved
    // MACs with none.
    saveMACs(macs.ToArray());
    saveAdapter(adapter.ToArray());
    saveSettings(loadSettings());
}

foreach (MAC mac in loadMACs())
{
    Console.WriteLine("MAC " + mac.adresse + " " + mac.beschreibung);
}
foreach (Adapter a in loadAdapter())
{
    Console.WriteLine("Adapter " + a.name);
}
