/*
 * Pairs a display description with a parsed Uri.
 */
using System;

namespace TuningLibrary.BL.Entities.InformationWindowLink
{
    public class InformationWindowLink
    {
        public InformationWindowLink(string description, string url)
        {
            this.Description = description;
            // The Uri constructor throws on null, relative or malformed strings, so a bad URL
            // fails at construction.
            this.URL = new Uri(url);
        }

        public string Description { get; set; }
        public Uri URL { get; set; }
    }
}
