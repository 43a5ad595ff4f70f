/*
 * Resolves paths against the folder that holds the entry assembly.
 */
using System.Reflection;

namespace CalvoRo.Helpers;
using System.IO;

public static class DirectoryHelper
{
    public static string GetExeDirSubPath(string subPath)
    {
        // FullName yields an absolute path with segments such as ".." resolved, and a rooted
        // subPath replaces the base folder entirely.
        return new DirectoryInfo(Path.Combine(GetExeDirPath(), subPath)).FullName;
    }

    public static string GetExeDirPath()
    {
        return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
    }
}
