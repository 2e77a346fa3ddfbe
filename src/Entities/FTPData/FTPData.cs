/*
 * Describes one file or folder entry for display, with flags that decide downloading, opening and
 * sharing.
 */
using System.Windows;

namespace TuningLibrary.BL.Entities.FTPData
{
    public class FTPData
    {
        public string Description { get; set; }
        public string Icon { get; set; }
        public string Extension { get; set; }
        public bool IsFile { get; set; }
        public bool ForceDownload { get; set; }
        public bool AllowOpen { get; set; }
        /// <summary>
        /// Unlike the other flags, AllowShare is a WPF Visibility and not a bool, so it can be
        /// bound directly.
        /// </summary>
        public Visibility AllowShare { get; set; }
        public bool ForceOpen { get; set; }
        public string Path { get; set; }

        public FTPData() { }
    }
}
