// Plain stand-in for the NoBackup4Unity plug-in, which sets iOS's "do not back up" flag on a
// file or folder. There is no backup service here, so nothing is marked.
public static class NoBackup4Unity
{
    public static void ExcludeFromBackup(string path, bool isFolder) { }
}
