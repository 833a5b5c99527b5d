/*
 * Runs a splash window on its own STA thread with its own dispatcher, so it keeps drawing while
 * the main UI thread is busy, and lets any thread close it. Show blocks until the window exists
 * and is visible. Hide does nothing until Show has set SplashScreen.
 */
using SymeBex.NorreTro.Views;
using System;
using System.Threading;

namespace SymeBex.NorreTro.Helpers;

public class SplashScreenHelper
{
    public static SplashScreenView SplashScreen { get; private set; }

    public static void Hide()
    {
        if (SplashScreen is null)
        {
            return;
        }

        // From another thread, Close must run on the splash dispatcher. Invoke waits for it, so it
        // is called from a new thread and the caller does not block.
        if (!SplashScreen.Dispatcher.CheckAccess())
        {
            Thread t = new Thread(() => {
            SplashScreen.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(() =>
                {
                    SplashScreen.Close();
                }));
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }
        else SplashScreen.Close();
    }

    public static void Show()
    {
        var uiThread = new Thread(() =>
        {
            SplashScreen = new SplashScreenView();
            // Closing the splash ends its dispatcher, so the thread ends with it.
            SplashScreen.Closed += (s, e) => SplashScreen.Dispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Background);
            SplashScreen.Show();
            System.Windows.Threading.Dispatcher.Run();
        });

        uiThread.SetApartmentState(ApartmentState.STA);
        // As a background thread it does not keep the process alive if the app exits while the
        // splash is still open.
        uiThread.IsBackground = true;
        uiThread.Start();
        // Waits until the other thread has created and shown the window, so a Hide that comes
        // right after Show finds it.
        SpinWait.SpinUntil(() => SplashScreen != null && SplashScreen.IsVisible);
    }
}
