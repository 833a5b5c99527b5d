/*
 * Mode choices, first value zero, that ISoldeNiaSerial exposes as ReadMode and WriteMode.
 */
namespace SymeBex.Communicators
{
    public enum ReadModes
    {
        ReadLine = 0,
        ReadExisting
    }

    public enum WriteModes
    {
        Write = 0,
        WriteLine
    }
}
