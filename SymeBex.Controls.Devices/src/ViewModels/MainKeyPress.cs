/*
 * Declares a key-press handler signature that receives the sender and the WPF key event arguments.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;

namespace SymeBex.Controls.Devices.ViewModels
{
    public delegate void MainKeyPress(object sender, KeyEventArgs e);
}
