/*
 * Read and write styles that a serial communicator can be set to.
 */
namespace SymeBex.Communicators
{
    public enum ReadModes { ReadLine, ReadExisting };

    public enum WriteModes { Write, WriteLine };
}
