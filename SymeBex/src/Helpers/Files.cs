using System.IO;

namespace SymeBex.Helpers
{
    /// <summary>
    /// Provides helper methods for working with files.
    /// </summary>
    public static class Files
    {
        /// <summary>
        /// Copies the currently opened file to the same directory, prefixing the base name with the specified value.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="prefix">The prefix to use when copying.</param>
        private static void Create(string fileName, string prefix)
        {
            // The directory comes from the full path, so a bare file name resolves against the
            // current working directory instead of giving an empty directory.
            var sourceDirectory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            var sourceFile = Path.GetFullPath(fileName);
            // Only the file-name part gets the prefix and a space, e.g. "C:\logs\dive.xml" with
            // "Backup" becomes "C:\logs\Backup dive.xml".
            var destinationFile = Path.Combine(sourceDirectory, prefix + " " + Path.GetFileName(fileName));
            // Overwrite is allowed, so an earlier copy with the same prefix is replaced.
            File.Copy(sourceFile, destinationFile, true);
        }

        /// <summary>
        /// Copies the currently opened file to the same directory,
        /// prefixing the base name with "Corrupt ".
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public static void CreateCorrupt(string fileName)
        {
            Create(fileName, "Corrupt");
        }

        /// <summary>
        /// Copies the currently opened file to the same directory,
        /// prefixing the base name with "Backup ", and recreates the file empty.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public static void CreateBackup(string fileName)
        {
            Create(fileName, "Backup");
            // The copy must come first because File.Create truncates the original to zero bytes.
            File.Create(fileName).Close();
        }
    }
}
