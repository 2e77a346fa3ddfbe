/*
 * Downloads a zip archive from a URL into the application folder or a sibling folder and shows its
 * progress. It then extracts the archive's executables beside it and deletes the archive. Loading
 * the window starts StartDownload on a background task, and WebClient then raises the progress and
 * completion handlers, so every UI change goes through the Dispatcher. The target folder is
 * computed the same way in StartDownload and client_DownloadFileCompleted, and the two must stay
 * in step or extraction looks for the archive in the wrong place. Success sets DialogResult to
 * true before closing, while failure only closes.
 */
using System;
using System.Windows;
using System.Net;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Windows.Media;

namespace TuningLibrary.BL.SharedControls.Download
{
    public partial class DownloadDialog : Window
    {
        #region Fields

        /// <summary>
        /// Brush supplied by the caller and exposed read-only through Color.
        /// </summary>
        public SolidColorBrush ProgressBarColor;

        /// <summary>
        /// Set once in the constructor and read from background threads by StartDownload and the
        /// completion handler.
        /// </summary>
        string DownloadFileURL;
        string DownloadApplicaitonName;
        string RequiredApplicationDir;
        string FileName;

        #endregion

        #region Properties

        public SolidColorBrush Color
        {
            get 
            {
                return ProgressBarColor;
            }
        }
        #endregion

        #region Constructor

        public DownloadDialog(string downloadFileURL, string downloadApplicaitonName,string requiredApplicationDir, string fileName, SolidColorBrush progressbarColor)
        {
            try
            {
                InitializeComponent();
                ProgressBarColor = progressbarColor;

                FileName = fileName;
                DownloadFileURL = downloadFileURL;
                DownloadApplicaitonName = downloadApplicaitonName;
                RequiredApplicationDir = requiredApplicationDir;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        #endregion

        #region Events
        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            try
            {
                Dispatcher.Invoke(() =>
                    {
                        double bytesIn = e.BytesReceived;
                        double totalBytes = e.TotalBytesToReceive;
                        // Sizes are shown in mebibytes by dividing by 1048576 (1024 × 1024). For
                        // example, 5242880 of 10485760 bytes reads "Downloaded 5.00mb of 10.00mb"
                        // and "Downloading (50%)".
                        double percentage = bytesIn / totalBytes * 100;
                        sizeLabel.Content = "Downloaded " + (bytesIn / 1048576).ToString("N2") + "mb of " + (totalBytes / 1048576).ToString("N2") + "mb";
                        statusLabel.Content = "Downloading (" + percentage.ToString("N0") + "%)";
                        downloadProgressBar.Value = percentage;
                    }
                    );
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(ex.ToString());
                    });
            }
        }

        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // A cancelled or failed download skips extraction entirely. Any partial archive
                // left on disk is deleted at the start of the next StartDownload.
                if (e.Cancelled || e.Error != null)
                {
                    this.Dispatcher.Invoke(() =>
                        {
                            statusLabel.Content = "Failed to download!";
                            MessageBox.Show("Download did not completed successfully. Please try connecting your device again or manually downloading the software from our website.", "Download failure", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            this.Close();
                        });
                    return;
                }

                statusLabel.Dispatcher.Invoke(() => { statusLabel.Content = "Extracting content..."; });

                var applicationDir = AppDomain.CurrentDomain.BaseDirectory;

                if (this.RequiredApplicationDir != null)
                {
                    // BaseDirectory ends with a separator, which is removed first so that
                    // GetParent returns the folder above the application rather than the
                    // application folder itself. For "C:\App\Bin\" and RequiredApplicationDir
                    // "Tools", the result is "C:\App\Tools".
                    applicationDir = Directory.GetParent(applicationDir.Remove(applicationDir.Length - 1, 1))?.ToString() + "\\" + this.RequiredApplicationDir;
                }

                using (var archive = System.IO.Compression.ZipFile.OpenRead(applicationDir + "\\" + DownloadApplicaitonName))
                {
                    foreach (System.IO.Compression.ZipArchiveEntry entry in archive.Entries)
                    {
                        // Any entry whose full name contains ".exe" anywhere is taken, so
                        // "bin/tool.exe.config" also matches. Entries are written by Name only, so
                        // folders inside the archive are flattened into applicationDir.
                        if (entry.FullName.Contains(".exe"))
                        {
                            // ExtractToFile without an overwrite flag throws if the target already
                            // exists, so any existing copy is deleted first.
                            if (File.Exists(applicationDir + "\\" + entry.Name))
                            {
                                File.Delete(applicationDir + "\\" + entry.Name);
                            }
                            entry.ExtractToFile(Path.Combine(applicationDir, entry.Name));
                        }
                    }
                }

                statusLabel.Dispatcher.Invoke(() => { statusLabel.Content = "Finishing process..."; });

                // The archive is removed once its executables have been extracted.
                if (File.Exists(applicationDir + "\\" + DownloadApplicaitonName))
                {
                    File.Delete(applicationDir + "\\" + DownloadApplicaitonName);
                }

                statusLabel.Dispatcher.Invoke(() => { statusLabel.Content = "Completed!"; });

                this.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show("Download completed successfully." + Environment.NewLine + Environment.NewLine + applicationDir + "\\" + DownloadApplicaitonName, "Completed", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // Setting DialogResult works only when the window was shown with ShowDialog.
                    // It lets the caller read true as success, while the failure paths close
                    // without setting it.
                    this.DialogResult = true;
                    this.Close();
                });
            }
            catch (Exception ex)
            {
                this.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show(ex.ToString());
                });
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs on a background task started from Window_Loaded. It clears any earlier archive,
        /// creates the target folder if needed, and starts an asynchronous WebClient download whose
        /// events drive the handlers above.
        /// </summary>
        void StartDownload()
        {
            try
            {
                fileNameLabel.Dispatcher.Invoke(() => { fileNameLabel.Content = FileName; });
                var applicationDir = AppDomain.CurrentDomain.BaseDirectory;
                if (this.RequiredApplicationDir != null)
                {
                    applicationDir = Directory.GetParent(applicationDir.Remove(applicationDir.Length - 1, 1))?.ToString() + "\\" + RequiredApplicationDir;
                    // Only the sibling folder may need creating, since the base directory is the
                    // one the application runs from.
                    if (applicationDir != null && applicationDir != "" && !Directory.Exists(applicationDir))
                    {
                        Directory.CreateDirectory(applicationDir);
                    }
                }

                if (File.Exists(applicationDir + "\\" + DownloadApplicaitonName))
                {
                    File.Delete(applicationDir + "\\" + DownloadApplicaitonName);
                }

                var client = new WebClient();
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);

                // Without RequiredApplicationDir the path is BaseDirectory, which already ends
                // with a separator, so no backslash is added in that branch.
                if (this.RequiredApplicationDir != null)
                {
                    client.DownloadFileAsync(new Uri(DownloadFileURL), applicationDir + "\\" + DownloadApplicaitonName);
                }
                else
                {
                    client.DownloadFileAsync(new Uri(DownloadFileURL), applicationDir + DownloadApplicaitonName);
                }
            }
            catch
            {
                // Errors while preparing the folder or starting the download end here. Errors
                // during the transfer arrive through client_DownloadFileCompleted instead.
                this.Dispatcher.Invoke(() => 
                    { 
                        statusLabel.Content = "Failed to download!";
                        MessageBox.Show("Download did not completed successfully. Please try connecting your device again or manually downloading the software from our website.", "Download failure", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        this.Close();
                    });
            }

        }
        #endregion

        /// <summary>
        /// Starts the download on a task so the window can render and show progress. Exceptions
        /// thrown inside the task never reach this catch, which is why StartDownload has its own
        /// handler.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    StartDownload();
                });
            }
            catch
            {

            }
        }

    }
}
