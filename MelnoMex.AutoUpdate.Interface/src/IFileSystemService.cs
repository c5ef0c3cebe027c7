/*
 * Abstracts listing the subdirectories of a path and deleting a directory.
 */
namespace MelnoMex.AutoUpdate.Interface
{
    using System.Collections.Generic;

    public interface IFileSystemService
    {
        IEnumerable<string> GetDirectories(string path);
        void DeleteDirectory(string path);
    }
}
