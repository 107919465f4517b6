// Starts the game as the host does, for the tests: a fresh PlayerPrefs folder (or a kept one for
// a restart), the scripts' static state back to its first values, scene 0, then frames up to the
// main menu. Frames run back to back; the game clock still reads the real clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
    private static Dictionary<FieldInfo, object> initialStatics;

    public static Host Boot(string dataPath = null)
    {
        Application.persistentDataPath = dataPath ?? Directory.CreateTempSubdirectory("space-tests").FullName;
        PlayerPrefs.Reload();
        ResetStatics();
        PlayerLoop.exceptions.Clear();
        var host = new Host(Host.DefaultUniverseFile, false);
        host.Start();
        host.RunFrames(10);
        return host;
    }

    /// <summary>
    /// Boots and goes from the main menu through mode selection to the main screen. The planetarium
    /// mode needs the full version: the test's own purchase gives it.
    /// </summary>
    public static Host MainScreen(bool campaign = true, string dataPath = null)
    {
        Host host = Boot(dataPath);
        if (!campaign) BuyFullVersion();
        Run(host, "press Canvas/mainMenu/Start", campaign ? "press Canvas/modeSelection/Campaign" : "press Canvas/modeSelection/Options/Planetarium/Button", "wait 5");
        return host;
    }

    /// <summary>The test's own purchase of the full version (no store is reachable here).</summary>
    public static void BuyFullVersion()
    {
        Universe.iapManager.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("full_version", ProductType.NonConsumable))));
    }

    public static string Run(Host host, params string[] lines)
    {
        string output = "";
        foreach (string line in lines) output += host.Execute(line);
        return output;
    }

    public static string Screen(Host host)
    {
        return host.ShowScreen();
    }

    private static void ResetStatics()
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        bool capture = initialStatics == null;
        if (capture) initialStatics = new Dictionary<FieldInfo, object>();
        foreach (Type type in typeof(Universe).Assembly.GetTypes())
        {
            if (type.Namespace != null || type.IsGenericTypeDefinition) continue;
            foreach (FieldInfo f in type.GetFields(flags))
            {
                if (f.IsLiteral || f.IsInitOnly || f.Name.Contains("<")) continue;
                if (capture) initialStatics[f] = Copy(f.GetValue(null));
                else if (initialStatics.TryGetValue(f, out object value)) f.SetValue(null, Copy(value));
            }
        }
    }

    private static object Copy(object value)
    {
        return value is Array array ? array.Clone() : value;
    }
}
