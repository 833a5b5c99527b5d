using System;
using System.IO;
using Xunit;

// The core keeps shared state (MessageIOC, the serial lock, the current directory, timed links):
// the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SymeBex.Tests
{
    /// <summary>
    /// A folder of its own for each test, removed afterwards.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "symebex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public string File(string name, string text = null)
        {
            var file = System.IO.Path.Combine(Path, name);
            if (text != null)
                System.IO.File.WriteAllText(file, text);
            return file;
        }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
