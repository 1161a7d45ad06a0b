using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the scenes that example/ builds, with a PlayerPrefs file of each test's own.
public abstract class Play
{
    protected readonly string prefs = Path.GetTempFileName();
    protected Session session;

    // A new run of the program, with these saved lines ("key<TAB>value") and the instructions already seen.
    protected Session Begin(params string[] saved)
    {
        File.WriteAllLines(prefs, saved);
        OwnerHealth.isInstructed = true;
        OwnerHealth.isInstructionOpened = false;
        session = new Session(prefs);
        return session;
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines) session.Run(line);
    }

    protected static GameObject Find(string name)
    {
        return Host.Live.FirstOrDefault(o => o.name == name);
    }

    protected static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static int Count(string name)
    {
        return Host.Live.Count(o => o.name == name);
    }

    protected string Saved(string key)
    {
        return File.ReadAllLines(prefs).Select(l => l.Split('\t')).Where(p => p[0] == key).Select(p => p[1]).FirstOrDefault();
    }
}
