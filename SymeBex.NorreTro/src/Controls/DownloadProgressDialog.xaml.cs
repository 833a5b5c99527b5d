/*
 * Shows download progress for a file on an FTP server. The constructor reads the file name from
 * the URI and asks the server for the file's size with a blocking SIZE request. It then hooks the
 * WebClient's progress event. Each progress event is turned into a percentage of that size and
 * exposed through Progress. The bindable properties raise PropertyChanged only when their value
 * actually changes.
 */
using System.ComponentModel;
using System.Net;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for DownloadProgressDialog.xaml
    /// </summary>
    public partial class DownloadProgressDialog : SoldeNiaWindow, INotifyPropertyChanged
    {
        private readonly long filesize;
        private double progress = 0;
        private WebClient client;
        private string fileName;
        private string statusText;

        public DownloadProgressDialog(WebClient downloadClient, System.Uri URI)
        {
            Client = downloadClient;
            FileName = URI.ToString();
            FileName = FileName.Substring(FileName.LastIndexOf('/') + 1);
            // Runs synchronously inside the constructor, so the dialog is not built until the
            // server answers. It reuses the client's credentials and bypasses any proxy.
            var ftRequest = (FtpWebRequest)FtpWebRequest.Create(URI);
            ftRequest.Credentials = downloadClient.Credentials;
            ftRequest.Proxy = null;
            ftRequest.Method = "SIZE";
            var ftpResp = (FtpWebResponse)ftRequest.GetResponse();
            filesize = ftpResp.ContentLength;
            ftpResp.Close();

            // Subscribed after filesize is known, because the handler divides by it.
            Client.DownloadProgressChanged += WebClient_DownloadProgressChanged;
           
            InitializeComponent();

        }

        public event PropertyChangedEventHandler PropertyChanged;

        public WebClient Client
        {
            get => client;
            set => client = value;
        }

        public string FileName
        {
            get => fileName;
            set
            {
                if (fileName == value)
                    return;

                fileName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FileName)));
            }
        }

        public double Progress
        {
            get => progress;
            set
            {
                if (progress == value)
                    return;

                progress = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Progress)));
            }
        }

        public string StatusText
        {
            get => statusText;
            set
            {
                if (statusText == value)
                    return;

                statusText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StatusText)));
            }
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Percentage from 0 to 100, for example 512 of 2048 bytes received gives 25.
            Progress = e.BytesReceived / (double)filesize * 100;
        }
    }
}
