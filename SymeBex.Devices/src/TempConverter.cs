/*
 * Declares a delegate type that maps an input string to an output string.
 */
namespace SymeBex.Devices
{
    public delegate string TempConverter(string input);

}
