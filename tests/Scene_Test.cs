using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the scene as the example builds it, in a fresh working directory that holds a
/// copy of the shipped Assets/Resources, so prefs and written files start clean.
/// </summary>
public abstract class Scene_Test : IDisposable
{
    readonly string old_directory = Directory.GetCurrentDirectory();
    protected readonly string directory = Directory.CreateTempSubdirectory("calc").FullName;
    protected Scene scene;

    protected Scene_Test()
    {
        Directory.CreateDirectory(Path.Combine(directory, "Assets/Resources"));
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets/Resources")))
        {
            File.Copy(file, Path.Combine(directory, "Assets/Resources", Path.GetFileName(file)));
        }
        Directory.SetCurrentDirectory(directory);
        scene = new Scene();
    }

    protected string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
        {
            output += scene.Handle(line);
        }
        return output;
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(old_directory);
        Directory.Delete(directory, true);
    }
}
