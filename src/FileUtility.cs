/*=============================================================================
* Named after classes, methods and abbreviation for function and action
=============================================================================*/

using System.IO;
using System.Collections.Generic;

/// <summary>文件相关工具类，不继承于Monobehavior</summary>
public static class FileUtility {

    /// <summary>获取目录下所有的文件信息</summary>
    /// <param name="InDirectory">目录</param>
    /// <returns>文件信息列表</returns>
    public static List<FileInfo> GetAllFileInfoFromTheDirectory(string InDirectory) {
        // Files directly inside the directory come first, then each subdirectory's files, depth
        // first; for root/a.txt and root/sub/b.txt the result is [a.txt, b.txt].
        DirectoryInfo directoryInfo = new DirectoryInfo(InDirectory);
        List<FileInfo> fileInfoList = new List<FileInfo>();
        fileInfoList.AddRange(directoryInfo.GetFiles());
        DirectoryInfo[] subDirectories = directoryInfo.GetDirectories();
        for (int index = 0; index < subDirectories.Length; index++) {
            // Recursion continues through the DirectoryInfo overload, which performs the same
            // walk.
            fileInfoList.AddRange(GetAllFileInfoFromTheDirectory(subDirectories[index]));
        }
        return fileInfoList;
    }

    /// <summary>获取目录下所有的文件信息</summary>
    /// <param name="InDirectoryInfo">目录</param>
    /// <returns>文件信息列表</returns>
    public static List<FileInfo> GetAllFileInfoFromTheDirectory(DirectoryInfo InDirectoryInfo) {
        // A null argument yields null rather than an empty list, so callers passing possibly null
        // input must check the result.
        if (InDirectoryInfo == null) {
            return null;
        }
        List<FileInfo> fileInfoList = new List<FileInfo>();
        // An empty directory contributes nothing here, and with no subdirectories the loop below
        // is skipped, giving an empty list.
        fileInfoList.AddRange(InDirectoryInfo.GetFiles());
        DirectoryInfo[] subDirectories = InDirectoryInfo.GetDirectories();
        for (int index = 0; index < subDirectories.Length; index++) {
            // Each nesting level adds one call, so recursion depth equals the deepest folder
            // nesting.
            fileInfoList.AddRange(GetAllFileInfoFromTheDirectory(subDirectories[index]));
        }
        return fileInfoList;
    }

}
