/*
 * Declares an empty class with no members, state or behaviour.
 */
using GalaSoft.MvvmLight.CommandWpf;

namespace SymeBex.NorreTro.ViewModels
{
    public class ApertureRadialVM
    {
    }
}
