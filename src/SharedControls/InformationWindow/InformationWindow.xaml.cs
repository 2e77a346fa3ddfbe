/*
 * Information dialog that shows trimmed text and up to five description-and-URL links. The
 * constructor hides every link row and the surrounding group first, then reveals one row per
 * supplied link, in list order. Clicking any link starts a shell process on its absolute URI, and
 * TuningFactory logs any failure.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using TuningLibrary.BL.Entities.InformationWindowLink;
using TuningLibrary.BL.Factories.Tuning;

namespace TuningLibrary.BL.SharedControls.InformationWindow
{
    /// <summary>
    /// Interaction logic for InformationWindow.xaml
    /// </summary>
    public partial class InformationWindow : Window
    {
        public InformationWindow(List<InformationWindowLink> links, string infoText)
        {
            InitializeComponent();

            // Every row starts hidden so that only the slots filled by the loop below become
            // visible; with two links, only rows 1 and 2 show.
            linkRegion1.Visibility = Visibility.Collapsed;
            linkRegion2.Visibility = Visibility.Collapsed;
            linkRegion3.Visibility = Visibility.Collapsed;
            linkRegion4.Visibility = Visibility.Collapsed;
            linkRegion5.Visibility = Visibility.Collapsed;
            moreInfoGroup.Visibility = Visibility.Collapsed;

            // infoText must not be null because Trim is called on it; blank or whitespace-only
            // text leaves the label's XAML content in place.
            if (infoText.Trim() != "")
            {
                infoTextLabel.Text = infoText.Trim();
            }

            // A null or empty list leaves the whole more-info group hidden.
            if (links != null 
                && links.Count>0)
            {
                // linkIndex is one-based and picks the row for each link. Links past the fifth
                // still advance it but fall through to default, so with seven links only the first
                // five appear.
                int linkIndex = 1;
                foreach(InformationWindowLink infoLink in links)
                {
                    switch (linkIndex)
                    {
                        case 1:
                            link1RunLabel.Text = infoLink.Description;
                            link1.NavigateUri = infoLink.URL;
                            linkRegion1.Visibility = Visibility.Visible;
                            break;
                        case 2:
                            link2RunLabel.Text = infoLink.Description;
                            link2.NavigateUri = infoLink.URL;
                            linkRegion2.Visibility = Visibility.Visible;
                            break;
                        case 3:
                            link3RunLabel.Text = infoLink.Description;
                            link3.NavigateUri = infoLink.URL;
                            linkRegion3.Visibility = Visibility.Visible;
                            break;
                        case 4:
                            link4RunLabel.Text = infoLink.Description;
                            link4.NavigateUri = infoLink.URL;
                            linkRegion4.Visibility = Visibility.Visible;
                            break;
                        case 5:
                            link5RunLabel.Text = infoLink.Description;
                            link5.NavigateUri = infoLink.URL;
                            linkRegion5.Visibility = Visibility.Visible;
                            break;
                        default:
                            break;
                    }
                    linkIndex++;
                }

                // The group is shown once at least one link has filled a row.
                moreInfoGroup.Visibility = Visibility.Visible;
            }
            else
            {
                moreInfoGroup.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shared by all five hyperlinks. ProcessStartInfo defaults to shell execute only on .NET
        /// Framework, so it is set here for the URI to open in the default browser.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // The link's NavigateUri, set in the constructor, arrives here as e.Uri.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                // The event is marked handled only after the process starts; if starting fails,
                // control skips this line and the event stays unhandled.
                e.Handled = true;
            }
            catch(Exception ex)
            {
                // ToString records the exception type, message and stack trace in one string.
                TuningFactory.LogError(ex.ToString());
            }
        }
    }
}
