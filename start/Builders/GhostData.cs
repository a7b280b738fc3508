// What the inspector holds on the GhostBikeManager object of the first scene: GhostBikeFilesList's
// list of the recorded runs in Resources/GhostFiles (name, time, category), and GhostBikeNameGenerator's
// guest names with the % bands of their countries.
using System;
using System.Collections;
using System.Reflection;

public static class GhostData
{
    /// <summary>
    /// The shipped runs, two a category (one by day, one by night), recorded by the game's own
    /// recorder in single races: name, finish time (s), category.
    /// </summary>
    static readonly object[][] Runs =
    {
        new object[] { "ghostData0", 111.99f, eBikeCategory.initial },
        new object[] { "ghostData1", 79.12f, eBikeCategory.initial },
        new object[] { "ghostData2", 74.52f, eBikeCategory.bronze },
        new object[] { "ghostData3", 57.48f, eBikeCategory.bronze },
        new object[] { "ghostData4", 58.94f, eBikeCategory.silver },
        new object[] { "ghostData5", 57.72f, eBikeCategory.silver },
        new object[] { "ghostData6", 46.56f, eBikeCategory.gold },
        new object[] { "ghostData7", 48.62f, eBikeCategory.gold },
    };

    /// <summary>Fills the file list (its item type, sGhostFileInfo, is private to GhostBikeFilesList).</summary>
    public static GhostBikeFilesList Files(GhostBikeFilesList files)
    {
        Type info = typeof(GhostBikeFilesList).GetNestedType("sGhostFileInfo", BindingFlags.NonPublic);
        IList list = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(info));
        foreach (object[] run in Runs)
        {
            object item = Activator.CreateInstance(info);
            info.GetField("Name").SetValue(item, run[0]);
            info.GetField("Time").SetValue(item, run[1]);
            info.GetField("Category").SetValue(item, run[2]);
            list.Add(item);
        }
        Inspector.Set(files, "_FileNames", list);
        return files;
    }

    /// <summary>
    /// First and last names by language. The bands are cumulative out of 100 in the order us, es, pt,
    /// ru, it, fr, de; what is left over is Indonesian.
    /// </summary>
    public static GhostBikeNameGenerator Names(GhostBikeNameGenerator names)
    {
        NameList(names, "us", 40, new[] { "John", "Mike", "Emily", "Chris", "Sarah", "Jake" }, new[] { "Smith", "Johnson", "Brown", "Miller", "Davis", "Wilson" });
        NameList(names, "es", 20, new[] { "Carlos", "Lucia", "Javier", "Marta", "Diego", "Sofia" }, new[] { "Garcia", "Lopez", "Martinez", "Sanchez", "Perez", "Gomez" });
        NameList(names, "pt", 10, new[] { "Joao", "Ana", "Pedro", "Beatriz", "Rafael" }, new[] { "Silva", "Santos", "Oliveira", "Souza", "Costa" });
        NameList(names, "ru", 8, new[] { "Ivan", "Olga", "Dmitri", "Anna", "Sergei" }, new[] { "Ivanov", "Petrov", "Smirnov", "Volkov", "Popov" });
        NameList(names, "it", 6, new[] { "Marco", "Giulia", "Luca", "Chiara", "Matteo" }, new[] { "Rossi", "Russo", "Ferrari", "Esposito", "Bianchi" });
        NameList(names, "fr", 6, new[] { "Pierre", "Camille", "Louis", "Chloe", "Hugo" }, new[] { "Martin", "Bernard", "Dubois", "Thomas", "Robert" });
        NameList(names, "de", 6, new[] { "Lukas", "Anna", "Felix", "Lena", "Jonas" }, new[] { "Muller", "Schmidt", "Schneider", "Fischer", "Weber" });
        NameList(names, "in", 0, new[] { "Budi", "Siti", "Agus", "Dewi", "Eko" }, new[] { "Santoso", "Wijaya", "Saputra", "Hidayat", "Pratama" });
        return names;
    }

    static void NameList(GhostBikeNameGenerator names, string prefix, int percentage, string[] first, string[] last)
    {
        Inspector.Set(names, "_" + prefix + "Names", first);
        Inspector.Set(names, "_" + prefix + "LastNames", last);
        Inspector.Set(names, "_" + prefix + "Percentage", percentage);
    }
}
