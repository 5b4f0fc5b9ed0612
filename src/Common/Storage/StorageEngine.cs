/*
 * Maps each folder and file name pair to a path under Unity's persistentDataPath and reads,
 * writes, checks or deletes that file with the System.IO File calls. Both WriteFile overloads go
 * through PrepareFilePath, which creates the folder first, so the first write into a new folder
 * succeeds. FileExists, the reads and DeleteFile use GetFilePath alone and never create a folder.
 */
using System.IO;
using UnityEngine;

namespace Zenvodor.XQuestARPG1.Common.Storage
{
    /// <summary>
    /// The game's files: folder/name pairs under the application's persistent data folder.
    /// </summary>
    public static class StorageEngine
    {
        private static string GetFilePath(string folder, string fileName)
        {
            // Path.Combine drops the parts before any argument that is a rooted path, so an
            // absolute fileName escapes the data folder.
            return Path.Combine(Application.persistentDataPath, folder, fileName);
        }

        private static string PrepareFilePath(string folder, string fileName)
        {
            // CreateDirectory also creates missing parent folders and does nothing when the folder
            // already exists.
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, folder));
            return GetFilePath(folder, fileName);
        }

        public static bool FileExists(string folder, string fileName)
        {
            return File.Exists(GetFilePath(folder, fileName));
        }

        public static string ReadFile(string folder, string fileName)
        {
            // A missing file makes this throw rather than return empty text, so FileExists is the
            // check to use first.
            return File.ReadAllText(GetFilePath(folder, fileName));
        }

        public static byte[] ReadFileBytes(string folder, string fileName)
        {
            return File.ReadAllBytes(GetFilePath(folder, fileName));
        }

        public static void WriteFile(string folder, string fileName, string contents)
        {
            File.WriteAllText(PrepareFilePath(folder, fileName), contents);
        }

        public static void WriteFile(string folder, string fileName, byte[] contents)
        {
            File.WriteAllBytes(PrepareFilePath(folder, fileName), contents);
        }

        public static void DeleteFile(string folder, string fileName)
        {
            // File.Delete does nothing for a missing file but throws when the folder itself is
            // missing.
            File.Delete(GetFilePath(folder, fileName));
        }
    }
}
