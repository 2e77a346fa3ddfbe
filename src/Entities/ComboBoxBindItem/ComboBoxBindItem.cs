/*
 * Pairs a short id with a description, both set through the only constructor.
 */
namespace TuningLibrary.BL.Entities.ComboBoxBindItem
{
    public class ComboBoxBindItem
    {
        public ComboBoxBindItem(short id, string description)
        {
            this.ID = id;
            this.Description = description;
        }
        public virtual short ID { get; set; }
        public virtual string Description { get; set; }
    }
}
