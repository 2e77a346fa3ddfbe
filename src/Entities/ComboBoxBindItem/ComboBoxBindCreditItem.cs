/*
 * Pairs an id and a description with a credit count and builds a display label for that count.
 */
using System.Windows;

namespace TuningLibrary.BL.Entities.ComboBoxBindItem
{
    public class ComboBoxBindCreditItem
    {
        public short ID { get; set; }
        public string Description { get; set; }
        public int Credits { get; set; }
        public string CreditsLabel { get; set; }

        public ComboBoxBindCreditItem(short id, string description, int credits, Visibility showCreditslabel)
        {
            this.ID = id;
            this.Description = description;
            this.Credits = credits;
            // The label stays empty for zero credits or any visibility other than Visible.
            // Otherwise, 5 credits gives "(5 CR)" and -3 gives "(-3 CR)".
            if (credits == 0 || showCreditslabel != Visibility.Visible)
            {
                this.CreditsLabel = "";
            }
            else
            {
                this.CreditsLabel = "(" + credits + " CR)";
            }
        }
    }
}
