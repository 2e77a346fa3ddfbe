/*
 * Shows a browsable window over a folder tree served as HTML directory listings, starting from a
 * URL given to the constructor. Each folder is fetched over HTTP, the anchor texts in the page are
 * scraped with a regex, and recognised names become FTPData rows bound to listView. buildPage runs
 * that fetch on a worker task and hands the finished list back through the Dispatcher. Navigation
 * state lives in currentURL and the backPaths history, which the double-click, back, home and
 * clear handlers push, pop and reset. Search walks the whole tree from the root with
 * ListDirectorySearch, and the download handler streams one row's URL into a file chosen in a save
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TuningLibrary.BL.SharedControls.Manual
{
    /// <summary>
    /// Interaction logic for Manual.xaml
    /// </summary>
    public partial class Manual : Window
    {
        /// <summary>
        /// Base folder URL, fixed at construction. Home, clear and the bottom of the back history
        /// all return to it, and the body of a .link file is appended to it to form that link's
        /// target URL.
        /// </summary>
        private string rootURL = "";
        /// <summary>
        /// URL of the folder most recently requested by buildPage or the back handler.
        /// backButton_Click does nothing while it equals rootURL. A search does not change it.
        /// </summary>
        private string currentURL = "";
        /// <summary>
        /// Row taken from the last double-click, kept so its Description, flags and Path can still
        /// be read after the list selection is cleared.
        /// </summary>
        private TuningLibrary.BL.Entities.FTPData.FTPData selectedItem;
        /// <summary>
        /// Navigation history used as a stack. After construction, home or clear its only element
        /// is rootURL, each folder opened by double-click is appended, and back removes the last
        /// element and shows the new last one.
        /// </summary>
        private List<string> backPaths = new List<string>();
        /// <summary>
        /// Expects the root folder URL. InitializeComponent must run before buildPage, because
        /// buildPage later writes to listView and resultLabel.
        /// </summary>
        public Manual(string _rootURL)
        {
            InitializeComponent();
            this.rootURL = _rootURL;
            this.Title = "Manual - Home";
            // Seeding the history with the root gives the back handler a bottom element that it
            // never removes.
            this.backPaths.Add(this.rootURL);
            this.buildPage(this.rootURL);
        }

        /// <summary>
        /// Loads one folder into the list without blocking the window. The HTTP request and the
        /// parsing run on a thread-pool task, and only the finished list is handed to the UI thread
        /// through Dispatcher.Invoke, since WPF controls may only be touched from the thread that
        /// owns them. The call returns as soon as the task is queued.
        /// </summary>
        public void buildPage(string useDirURL)
        {
            try
            {
                Task.Factory.StartNew(() =>
                {
                    // currentURL is set before the request finishes, so it names the folder being
                    // loaded even if the listing later fails.
                    this.currentURL = useDirURL;
                    // ListDirectory returns null on any request or parse failure and an empty list
                    // when nothing was recognised. Both cases reach the same Directory empty!
                    // message below.
                    List<TuningLibrary.BL.Entities.FTPData.FTPData> data = this.ListDirectory(useDirURL, this.rootURL);
                    this.Dispatcher.Invoke(() =>
                    {
                        if (data != null && data.Count > 0)
                        {
                            this.listView.ItemsSource = data;
                            this.listView.Visibility = Visibility.Visible;
                            this.resultLabel.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            this.resultLabel.Visibility = Visibility.Visible;
                            this.listView.Visibility = Visibility.Hidden;
                            this.resultLabel.Content = "Directory empty!";
                        }
                    });
                });
            }
            catch (Exception w)
            {
                // Errors are written through TuningFactory.LogError, and the list keeps whatever
                // it showed before.
                BL.Factories.Tuning.TuningFactory.LogError(w.ToString());
            }
        }

        /// <summary>
        /// Fetches one folder's HTML listing and turns each recognised anchor into an FTPData row,
        /// without descending into subfolders. A row's type is decided by the first extension test
        /// in a fixed chain that its name contains. rootURL is used only to resolve .link files.
        /// Any failure of the main request or of the parsing returns null rather than a partial
        /// list.
        /// </summary>
        public List<TuningLibrary.BL.Entities.FTPData.FTPData> ListDirectory(string url, string rootURL)
        {
            List<TuningLibrary.BL.Entities.FTPData.FTPData> data = new List<TuningLibrary.BL.Entities.FTPData.FTPData>();
            try
            {
                // A plain GET. The whole page is read into memory before matching.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    string text = sr.ReadToEnd();
                    // The verbatim string unescapes to a pattern for an anchor whose opening tag
                    // holds only an href attribute, capturing the link text in the name group. Dot
                    // does not cross line breaks, so each anchor must sit on one line. The href
                    // value itself is ignored, and the entry URL is rebuilt from the link text.
                    Regex re = new Regex(@"<a href=\"".*\"">(?<name>.*)</a>");
                    MatchCollection mc = re.Matches(text);
                    if (mc.Count > 0)
                    {
                        foreach (Match m in mc)
                        {
                            if (m.Success)
                            {
                                // Names containing a slash count as folders. Every other name must
                                // contain one of the listed extensions somewhere, compared in
                                // lower case, and anything else is dropped silently. The test is
                                // Contains, not an ending check, so a name like report.pdf.bak
                                // still passes.
                                if (m.Groups["name"].ToString().ToLower().Contains("/")
                                    || m.Groups["name"].ToString().ToLower().Contains(".pdf")
                                    || m.Groups["name"].ToString().ToLower().Contains(".zip")
                                    || m.Groups["name"].ToString().ToLower().Contains(".jpeg")
                                    || m.Groups["name"].ToString().ToLower().Contains(".jpg")
                                    || m.Groups["name"].ToString().ToLower().Contains(".png")
                                    || m.Groups["name"].ToString().ToLower().Contains(".mp4")
                                    || m.Groups["name"].ToString().ToLower().Contains(".xlsx")
                                    || m.Groups["name"].ToString().ToLower().Contains(".xls")
                                    || m.Groups["name"].ToString().ToLower().Contains(".7z")
                                    || m.Groups["name"].ToString().ToLower().Contains(".zip")
                                    || m.Groups["name"].ToString().ToLower().Contains(".exe")
                                    || m.Groups["name"].ToString().ToLower().Contains(".apk")
                                    || m.Groups["name"].ToString().ToLower().Contains(".link")
                                    || m.Groups["name"].ToString().ToLower().Contains(".weblink")
                                    || m.Groups["name"].ToString().ToLower().Contains(".txt"))
                                {
                                    // Joins the folder URL and the link text, adding a slash only
                                    // when the folder URL lacks one. Example: .../docs with a.pdf
                                    // gives .../docs/a.pdf, and .../docs/ with sub/ gives
                                    // .../docs/sub/.
                                    string name = m.Groups["name"].ToString();
                                    string uniqueURL = url;
                                    if (url.Substring(url.Length - 1, 1) == "/")
                                    {
                                        uniqueURL += name;
                                    }
                                    else
                                    {
                                        uniqueURL += "/" + name;
                                    }

                                    // Cleared by the .link and .weblink branches when the row must
                                    // not go through the type chain below.
                                    bool addEntry = true;
                                    // A .link file is an indirection. Its body is a path relative
                                    // to rootURL that replaces both the URL and the name, so the
                                    // row is then typed by its target's name. Example: a body of
                                    // guides/b.pdf gives rootURL followed by guides/b.pdf, named
                                    // b.pdf and shown as a PDF. An empty body or a failed download
                                    // drops just this row, not the whole folder.
                                    if (name.ToLower().Contains(".link"))
                                    {
                                        try
                                        {
                                            using (WebClient wc = new WebClient())
                                            {
                                                // One more synchronous request per .link row, made
                                                // on the same worker thread as the folder request.
                                                var result = wc.DownloadString(uniqueURL);
                                                if (result != null && result.Trim() != "")
                                                {
                                                    uniqueURL = rootURL + result;
                                                    // The name becomes the text after the last slash of
                                                    // the body. Example: guides/b.pdf gives b.pdf.
                                                    string[] parts = result.Split('/');
                                                    if (parts != null && parts.Length > 0)
                                                    {
                                                        name = parts[parts.Length - 1];
                                                    }
                                                    else
                                                    {
                                                        addEntry = false;
                                                    }
                                                }
                                                else
                                                {
                                                    addEntry = false;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            addEntry = false;
                                        }
                                    }
                                    else if (name.ToLower().Contains(".weblink"))
                                    {
                                        addEntry = false;
                                        try
                                        {
                                            using (WebClient wc = new WebClient())
                                            {
                                                var result = wc.DownloadString(uniqueURL);
                                                if (result != null && result.Trim() != "" && IsWebAddress(result.Trim()))
                                                {
                                                    // Description comes from the file's own URL, not
                                                    // from the body, so .../Help.weblink shows as Help.
                                                    // Path is the body, and IsFile false with AllowOpen
                                                    // true makes a double-click hand it to the shell
                                                    // instead of browsing into it.
                                                    string[] parts = uniqueURL.Split('/');
                                                    data.Add(new Entities.FTPData.FTPData()
                                                    {
                                                        Description = parts[parts.Length - 1].Replace(".weblink", ""),
                                                        Icon = "/TuningLibrary.BL;component/Resources/icon_weblink.png",
                                                        IsFile = false,
                                                        Path = result,
                                                        ForceDownload = false,
                                                        AllowOpen = true,
                                                        AllowShare = Visibility.Hidden,
                                                        Extension = ""
                                                    });
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }

                                    // In this chain the first Contains that matches wins, so order
                                    // matters. .xlsx is tested before .xls because every .xlsx
                                    // name also contains .xls. A name with two known extensions
                                    // takes the earlier one. Names that reach the final else are
                                    // the slash-bearing folders. Of the flags set here, this file
                                    // reads only IsFile, ForceDownload and AllowOpen.
                                    if (addEntry)
                                    {
                                        if (name.ToLower().Contains(".pdf"))
                                        {
                                            // IsFile with ForceDownload false means a double-click
                                            // hands the PDF's URL to the shell's default handler.
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_pdf.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = true,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = false,
                                                Extension = "pdf"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".apk"))
                                        {
                                            // ForceDownload true sends a double-click to the
                                            // WebBrowser branch rather than to the shell.
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_apk.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = true,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = false,
                                                Extension = "apk"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".7z"))
                                        {
                                            // Archives and executables share one treatment:
                                            // ForceDownload true and AllowOpen false, so a
                                            // double-click goes to the WebBrowser branch.
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_7z.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = false,
                                                Extension = "7z"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".zip"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_zip.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = false,
                                                Extension = "zip"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".exe"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_exe.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = false,
                                                Extension = "exe"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".png"))
                                        {
                                            // Images set ForceOpen true. With ForceDownload false,
                                            // a double-click opens them through the shell.
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_png.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = true,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = true,
                                                Extension = "png"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".jpg"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_jpeg.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = true,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = true,
                                                Extension = "jpg"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".jpeg"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_jpeg.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = true,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = true,
                                                Extension = "jpeg"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".mp4"))
                                        {
                                            // Video and text rows open through the shell on
                                            // double-click because ForceDownload is false. For
                                            // files the double-click handler does not look at
                                            // AllowOpen.
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_mp4.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = false,
                                                Extension = "mp4"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".txt"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_txt.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = false,
                                                Extension = "txt"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".xlsx"))
                                        {
                                            // Spreadsheets take the WebBrowser branch on
                                            // double-click because ForceDownload is true.
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_xlsx.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = true,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = false,
                                                Extension = "xlsx"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".xls"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_xls.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = true,
                                                AllowShare = Visibility.Visible,
                                                ForceOpen = false,
                                                Extension = "xls"
                                            });
                                        }
                                        else
                                        {
                                            // Folder row. The slash is removed only for display,
                                            // and Path keeps it, so browsing into sub/ requests
                                            // .../sub/ and the next level is joined without adding
                                            // another slash.
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name.Replace("/", ""),
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_folderopen.png",
                                                IsFile = false,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Hidden,
                                                ForceOpen = false,
                                                Extension = ""
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any failure of the folder request, the reading or the parsing discards what was
                // collected and returns null. Callers treat null like an empty folder.
                data = null;
            }
            return data;
        }

        /// <summary>
        /// True only for an absolute URI whose scheme is http or https. Relative paths, other
        /// schemes and unparsable text give false. Used to accept .weblink bodies.
        /// </summary>
        private static bool IsWebAddress(string value)
        {
            Uri uri;
            return Uri.TryCreate(value, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Searches the tree below url depth-first for file names containing search, ignoring case.
        /// Each folder is fetched and scraped as in ListDirectory, matching files are added, and
        /// every slash-bearing name is searched recursively, with its results appended after the
        /// current folder's. Folders never appear as rows themselves. The whole tree is walked on
        /// the caller's thread, one request per folder.
        /// </summary>
        public List<TuningLibrary.BL.Entities.FTPData.FTPData> ListDirectorySearch(string url, string search)
        {
            List<TuningLibrary.BL.Entities.FTPData.FTPData> data = new List<TuningLibrary.BL.Entities.FTPData.FTPData>();
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                {
                    string text = sr.ReadToEnd();
                    Regex re = new Regex(@"<a href=\"".*\"">(?<name>.*)</a>");
                    MatchCollection mc = re.Matches(text);
                    if (mc.Count > 0)
                    {
                        foreach (Match m in mc)
                        {
                            if (m.Success)
                            {
                                string name = m.Groups["name"].ToString();
                                // Always inserts a slash between url and name, without the
                                // trailing-slash check that ListDirectory makes.
                                string uniqueURL = url + "/" + name;

                                // .link names are neither matched nor followed, so their targets
                                // never appear in search results. .weblink names pass this test
                                // but match no branch below, so they are skipped as well.
                                if (!name.ToLower().Contains(".link"))
                                {
                                    // Substring test on the whole name, extension included, so
                                    // searching for pdf matches every PDF. Only the listed file
                                    // types are added, and a folder whose name matches adds
                                    // nothing itself.
                                    if (name.ToLower().Contains(search.ToLower()))
                                    {
                                        // Same first-match order as ListDirectory, with .xlsx
                                        // before .xls. These rows set no ForceOpen, and several
                                        // types get a different AllowOpen than in the folder view.
                                        if (name.ToLower().Contains(".pdf"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_pdf.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                Extension = "pdf"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".apk"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_apk.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = true,
                                                AllowShare = Visibility.Visible,
                                                Extension = "apk"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".7z"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_7z.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                Extension = "7z"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".zip"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_zip.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                Extension = "zip"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".exe"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_exe.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                Extension = "exe"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".png"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_png.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                Extension = "png"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".jpg"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_jpeg.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                Extension = "jpg"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".jpeg"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_jpeg.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                Extension = "jpeg"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".mp4"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_mp4.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                Extension = "mp4"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".txt"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_txt.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = false,
                                                AllowOpen = false,
                                                AllowShare = Visibility.Visible,
                                                Extension = "txt"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".xlsx"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_xlsx.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = true,
                                                AllowShare = Visibility.Visible,
                                                Extension = "xlsx"
                                            });
                                        }
                                        else if (name.ToLower().Contains(".xls"))
                                        {
                                            data.Add(new Entities.FTPData.FTPData()
                                            {
                                                Description = name,
                                                Icon = "/TuningLibrary.BL;component/Resources/icon_xls.png",
                                                IsFile = true,
                                                Path = uniqueURL,
                                                ForceDownload = true,
                                                AllowOpen = true,
                                                AllowShare = Visibility.Visible,
                                                Extension = "xls"
                                            });
                                        }
                                    }

                                    // Recurses into every slash-bearing name, whether or not it
                                    // matched the search. Example: searching for manual with sub/
                                    // holding Manual.pdf returns Manual.pdf from the nested call.
                                    // A failing subfolder returns null and is skipped. A failure
                                    // at this level discards everything collected here, including
                                    // results already gathered from earlier subfolders.
                                    if (m.Groups["name"].ToString().ToLower().Contains("/"))
                                    {
                                        var dataP = ListDirectorySearch(uniqueURL, search);
                                        if (dataP != null && dataP.Count > 0)
                                        {
                                            data.AddRange(dataP);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Null reports failure of this folder to its caller. The search handler shows a
                // null top-level result as No data found!.
                data = null;
            }
            return data;
        }

        /// <summary>
        /// Acts on the double-clicked row by its type. ForceDownload files go to a WebBrowser
        /// control and other files to the shell. Web links are opened by the shell, and folders are
        /// browsed into through backPaths and buildPage.
        /// </summary>
        private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (listView.SelectedItem != null)
                {
                    this.selectedItem = (TuningLibrary.BL.Entities.FTPData.FTPData)this.listView.SelectedItem;
                    // The row is copied into selectedItem first, so clearing the selection leaves
                    // SelectedItem null until the user picks a row again.
                    this.listView.SelectedItem = null;
                    // The title shows the row's Description even for files and links, which don't
                    // change the listing.
                    this.Title = "Manual - " + this.selectedItem.Description;

                    if (this.selectedItem.IsFile)
                    {
                        // ForceDownload rows (apk, archives, exe, spreadsheets) are passed to
                        // Navigate on a new WebBrowser control created in code. Other files go to
                        // the shell with UseShellExecute, which opens the URL with the system's
                        // default handler.
                        if (this.selectedItem.ForceDownload == true)
                        {
                            WebBrowser webBrowser = new WebBrowser();
                            webBrowser.Navigate(this.selectedItem.Path);
                        }
                        else
                        {
                            Process.Start(new ProcessStartInfo(this.selectedItem.Path) { UseShellExecute = true });
                        }
                    }
                    else
                    {
                        // Non-file rows with AllowOpen are the .weblink rows, whose Path is an
                        // external http or https address opened by the shell.
                        if (this.selectedItem.AllowOpen == true)
                        {
                            Process.Start(new ProcessStartInfo(this.selectedItem.Path) { UseShellExecute = true });
                        }
                        else
                        {
                            // Browsing into a folder makes back and home usable, pushes the path
                            // onto the history and rebuilds the listing.
                            this.backButton.IsEnabled = true;
                            this.homeButton.IsEnabled = true;
                            // The duplicate check keeps each URL in the history only once, so
                            // opening a folder that is already listed doesn't add it again.
                            if (!this.backPaths.Contains(this.selectedItem.Path))
                            {
                                this.backPaths.Add(this.selectedItem.Path);
                            }
                            this.buildPage(this.selectedItem.Path);
                        }
                    }
                }
            }
            catch(Exception w)
            {
                BL.Factories.Tuning.TuningFactory.LogError(w.ToString());
            }
        }

        /// <summary>
        /// Steps back through the history. It drops the last backPaths element, which is the
        /// current folder, shows the element before it and retitles the window from that URL's last
        /// segment. When the history holds only the root it goes to rootURL instead. Does nothing
        /// while currentURL is the root.
        /// </summary>
        private void backButton_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.currentURL != this.rootURL)
                {
                    string parentDir = "";
                    if (this.backPaths != null && this.backPaths.Count > 1)
                    {
                        this.backPaths.RemoveAt(this.backPaths.Count - 1);
                        parentDir = this.backPaths[this.backPaths.Count - 1];
                    }
                    else
                    {
                        parentDir = this.rootURL;
                    }

                    // The title comes from the last path segment, ignoring one trailing slash.
                    // Example: .../docs/sub/ is trimmed to .../docs/sub, its last slash is found
                    // and the title becomes Manual - sub. .../docs/a has no trailing slash and
                    // gives Manual - a.
                    int index = parentDir.LastIndexOf('/');

                    if (parentDir.Substring(parentDir.Length - 1, 1) == "/")
                    {
                        string parentDirP = parentDir.Substring(0, parentDir.Length - 1);
                        index = parentDirP.LastIndexOf('/');
                        this.Title = "Manual - " + parentDirP.Substring(index + 1, parentDirP.Length - (index + 1));
                    }
                    else
                    {
                        this.Title = "Manual - " + parentDir.Substring(index + 1, parentDir.Length - (index + 1));
                    }

                    // buildPage's task also sets currentURL, but setting it here lets the root
                    // check below see the new folder at once.
                    this.buildPage(parentDir);
                    this.currentURL = parentDir;
                    // Back at the root, the title returns to Home and back and home are disabled,
                    // the same state as after construction.
                    if (this.currentURL == this.rootURL)
                    {
                        this.Title = "Manual - Home";
                        this.backButton.IsEnabled = false;
                        this.homeButton.IsEnabled = false;
                    }

                }
            }
            catch (Exception w)
            {
                BL.Factories.Tuning.TuningFactory.LogError(w.ToString());
            }
        }

        /// <summary>
        /// Resets to the root. The history becomes just rootURL, the search box and buttons are
        /// reset, and the root listing is reloaded. Assigning a new one-element list keeps the root
        /// as the bottom element the back handler relies on.
        /// </summary>
        private void homeButton_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.backPaths = new List<string>() { this.rootURL };
                this.Title = "Manual - Home";
                this.listView.SelectedItem = null;
                this.buildPage(this.rootURL);
                this.backButton.IsEnabled = false;
                this.homeButton.IsEnabled = false;
                this.clearButton.IsEnabled = false;
                this.searchTextbox.Text = "";
            }
            catch (Exception w)
            {
                BL.Factories.Tuning.TuningFactory.LogError(w.ToString());
            }
        }

        /// <summary>
        /// Runs a tree-wide search from rootURL with the trimmed text from the search box. The busy
        /// panel is shown first, the search runs on a worker task, and the results replace the list
        /// on the UI thread before the panel is hidden. Back is disabled because the results don't
        /// belong to a folder in the history, while home and clear both return to the root.
        /// </summary>
        private void searchButton_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.listView.SelectedItem = null;
                // Blank or whitespace-only input is rejected before any request is made.
                if (this.searchTextbox.Text.Trim() == "")
                {
                    MessageBox.Show("Please enter a valid search value", "Invalid");
                    return;
                }

                // The handler already runs on the UI thread, so this Invoke runs at once.
                this.Dispatcher.Invoke(() =>
                {
                    this.loadingPleaseWaitPanel.Visibility = Visibility.Visible;
                    this.loadingPleaseWaitPanelText.Text = "Searching...";
                });

                this.Title = "Manual - Search";
                this.backButton.IsEnabled = false;
                this.homeButton.IsEnabled = true;
                this.clearButton.IsEnabled = true;
                // The text is read here, on the UI thread, because the worker task may not touch
                // the TextBox.
                string search = this.searchTextbox.Text.Trim();
                Task.Factory.StartNew(() =>
                {
                    // Holds the worker until the whole tree has been walked. A null result from a
                    // top-level failure is shown the same way as no matches.
                    List<TuningLibrary.BL.Entities.FTPData.FTPData> data = this.ListDirectorySearch(this.rootURL, search);
                    this.Dispatcher.Invoke(() =>
                    {
                        if (data != null && data.Count > 0)
                        {
                            this.listView.ItemsSource = data;
                            this.listView.Visibility = Visibility.Visible;
                            this.resultLabel.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            this.listView.Visibility = Visibility.Hidden;
                            this.resultLabel.Visibility = Visibility.Visible;
                            this.resultLabel.Content = "No data found!";
                        }
                        // Hides the busy panel in both outcomes. Invoke called from the UI thread
                        // runs directly.
                        this.Dispatcher.Invoke(() =>
                        {
                            this.loadingPleaseWaitPanel.Visibility = Visibility.Hidden;
                        });
                    });
                });
            }
            catch (Exception w)
            {
                // If anything threw before the task started, the busy panel is hidden so the
                // window isn't left showing Searching....
                this.Dispatcher.Invoke(() =>
                {
                    this.loadingPleaseWaitPanel.Visibility = Visibility.Hidden;
                });
                BL.Factories.Tuning.TuningFactory.LogError(w.ToString());
            }
        }

        /// <summary>
        /// Ends a search and returns to the root listing, resetting the same history, buttons and
        /// search box as homeButton_Click.
        /// </summary>
        private void clearButton_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.listView.SelectedItem = null;
                this.backPaths = new List<string>() { this.rootURL };
                this.buildPage(this.rootURL);
                this.backButton.IsEnabled = false;
                this.homeButton.IsEnabled = false;
                this.clearButton.IsEnabled = false;
                this.searchTextbox.Text = "";
                this.Title = "Manual - Home";
            }
            catch (Exception w)
            {
                BL.Factories.Tuning.TuningFactory.LogError(w.ToString());
            }
        }

        /// <summary>
        /// Saves one row to disk. The clicked element's DataContext supplies the FTPData row, and a
        /// save dialog is prefilled from its Description and Extension. Once the dialog is
        /// confirmed, WebClient reads the URL in Path asynchronously and copies it into the chosen
        /// file.
        /// </summary>
        private void downloadFileButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // e.OriginalSource must be the Image inside the row. Anything else fails the cast
                // and is reported as a failed download.
                var model = (Entities.FTPData.FTPData)((System.Windows.Controls.Image)e.OriginalSource).DataContext;

                var dialog = new Microsoft.Win32.SaveFileDialog();
                dialog.FileName = model.Description;
                // Example: Extension pdf gives DefaultExt .pdf and Filter (.pdf)|*.pdf, so the
                // dialog offers only that type. Folder and web-link rows have an empty Extension.
                dialog.DefaultExt = "." + model.Extension;
                dialog.Filter = "(." + model.Extension + ")|*." + model.Extension;
                if (dialog.ShowDialog() == true)
                {
                    WebClient client = new WebClient();
                    // The completion handler is attached before OpenReadAsync is called, so it is
                    // in place when the read completes.
                    client.OpenReadCompleted += new OpenReadCompletedEventHandler((s, eg) =>
                    {
                        try
                        {
                            // Reading eg.Result rethrows any download error, which the catch
                            // reports as a failure. OpenFile creates or overwrites the chosen
                            // file, and both streams are closed by the using blocks.
                            using (Stream input = eg.Result)
                            using (Stream output = dialog.OpenFile())
                            {
                                input.CopyTo(output);
                                output.Flush();
                                output.Close();
                            }

                            // Dispatcher.Invoke puts the message box on this window's UI thread
                            // whichever thread raised the event. The box is owned by the
                            // application's main window.
                            this.Dispatcher.Invoke(() =>
                            {
                                MessageBox.Show(Application.Current.MainWindow, "Your file was downloaded successfully!", "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            });
                        }
                        catch
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                MessageBox.Show(Application.Current.MainWindow, "Your file was not downloaded. Please try again", "Failure", MessageBoxButton.OK, MessageBoxImage.Error);
                            });
                        }
                        // The client is disposed after either outcome, once the handler has
                        // finished with its result.
                        client.Dispose();
                    });
                    client.OpenReadAsync(new Uri(model.Path), UriKind.Absolute);
                }
            }
            catch (Exception w)
            {
                // Covers failures before the download starts, such as a failed cast or a Path that
                // is not a valid URI.
                this.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show(Application.Current.MainWindow, "Your file was not downloaded. Please try again", "Failure", MessageBoxButton.OK, MessageBoxImage.Error);
                });
                BL.Factories.Tuning.TuningFactory.LogError(w.ToString());
            }
        }
    }
}
