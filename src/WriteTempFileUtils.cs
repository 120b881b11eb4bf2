using System.IO;

public static class WriteTempFileUtils
{
    public static string ExtractDirectory(string path)
    {
        return Path.GetDirectoryName(path);
    }

    // A bare file name has no folder to create.
    public static void CreateDirectory(string directory)
    {
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }
    }
}
