// Replaces the native i_disk plug-in: space on the drive that holds the path, in megabytes
// (kind 0 available to this user, 1 free, 2 total); -1 when the drive cannot be read.
using System.IO;

public static class i_disk
{
    public static int info(string path, int kind)
    {
        try
        {
            DriveInfo drive = new DriveInfo(Path.GetFullPath(path));
            long bytes = kind == 0 ? drive.AvailableFreeSpace : kind == 1 ? drive.TotalFreeSpace : drive.TotalSize;
            return (int)(bytes / (1024 * 1024));
        }
        catch (System.Exception)
        {
            return -1;
        }
    }
}
