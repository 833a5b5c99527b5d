/*
 * Delegate type that takes an input string and returns a string.
 */
namespace SymeBex.Underwater
{
    public delegate string TempConverter(string input);
}
