/*
 * Shows trace messages as a status line. The constructor subscribes this view model to trace
 * notifications, each notification received replaces Status with its message, and Close removes
 * the subscription, so updates continue until Close is called.
 */
using GalaSoft.MvvmLight;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;

namespace DravaFen.ViewModels
{
    internal class SplashScreenViewModel : ObservableObject, INotifiable
    {
        private string status = "";

        public SplashScreenViewModel()
        {
            MessageIOC.Instance.Add(MessageTypes.Trace, this, null);
        }

        public string Status
        {
            get => this.status;
            set => this.Set(() => Status, ref this.status, value);
        }

        public void Close()
        {
            MessageIOC.Instance.Remove(MessageTypes.Trace, this);
        }

        public void ReceiveNotification(object sender, NotifyEventArgs e)
        {
            Status = e.Message;
        }
    }
}
