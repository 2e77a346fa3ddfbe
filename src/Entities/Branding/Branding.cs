/*
 * Turns a numeric customer code into a fixed set of brand settings: a display name, wildcard
 * filter patterns for each file kind, portal and manual URLs, and feature flags. All state is set
 * in the constructor's switch, and every property carries [DataMember]. The parameterless
 * constructor sets nothing, so CustomerCode is 0, the strings are null and the flags are false.
 * Setting CustomerCode afterwards does not re-run the switch, so the other properties keep the
 * values they already have.
 */
using System.Runtime.Serialization;

namespace TuningLibrary.BL.Entities.Branding
{
    public class Branding
    {
        public Branding() { }

        /// <summary>
        /// Stores the code, then fills every other property from the matching case. The switch has
        /// no default branch, so any code other than 1 to 4 sets CustomerCode alone and leaves the
        /// other properties at their defaults.
        /// </summary>
        public Branding(short customerCode)
        {
            this.CustomerCode = customerCode;

            switch (customerCode)
            {
                // Each extension value is one or more "*.ext" wildcard patterns separated by
                // semicolons. DeviceManagerFileExtensions joins the Ecu, Tcu and Etc patterns of
                // the same brand into one list.
                case 1:
                    this.TunerName = "ExampleTune";
                    this.DeviceManagerFileExtensions = "*.ezecu;*.eztcu;*.ezetc";
                    this.EcuFileExtensions = "*.ezecu";
                    this.TcuFileExtensions = "*.eztcu";
                    this.EtcFileExtensions = "*.ezetc";
                    this.BCFileExtensions = "*.ezbc";
                    this.CCFileExtensions = "*.ezcc";
                    this.EcuLoggingFileExtensions = "*.ezeculog";
                    this.TcuLoggingFileExtensions = "*.eztculog";
                    this.EtcLoggingFileExtensions = "*.ezetclog";
                    this.CCLoggingFileExtensions = "*.ezcclog";
                    this.BCLoggingFileExtensions = "*.ezbclog";
                    // For code 1, rebranding and support are off, while terms-and-conditions
                    // prompting, startup maps and updates are on.
                    this.CanRebrand = false;
                    this.PromptTermsAndConditions = true;
                    this.PortalURL = "https://portal.example/API/V1.0/api";
                    this.ManualURL = "http://info.example/";
                    this.AllowSupport = false;
                    this.AllowStartupMaps = true;
                    this.AllowStartupMaps = true;
                    this.AllowUpdates = true;
                    break;
                // Code 2 is the only case that sets CanRebrand and AllowSupport to true.
                case 2:
                    this.TunerName = "SampleTune";
                    this.DeviceManagerFileExtensions = "*.dtecu;*.dttcu;*.dtetc";
                    this.EcuFileExtensions = "*.dtecu;";
                    this.TcuFileExtensions = "*.dttcu";
                    this.EtcFileExtensions = "*.dtetc";
                    this.BCFileExtensions = "*.dtbc";
                    this.CCFileExtensions = "*.dtcc";
                    this.EcuLoggingFileExtensions = "*.dteculog";
                    this.TcuLoggingFileExtensions = "*.dttculog";
                    this.EtcLoggingFileExtensions = "*.dtetclog";
                    this.CCLoggingFileExtensions = "*.dtcclog";
                    this.BCLoggingFileExtensions = "*.dtbclog";
                    this.CanRebrand = true;
                    this.PromptTermsAndConditions = true;
                    this.PortalURL = "https://portal.example/API/V1.0/api";
                    this.ManualURL = "http://info.sample-tune.example/";
                    this.AllowSupport = true;
                    this.AllowStartupMaps = true;
                    this.AllowUpdates = true;
                    break;
                // Code 3 sets the same flag values as code 1 and differs only in its name,
                // patterns and manual URL.
                case 3:
                    this.TunerName = "DemoTune";
                    this.DeviceManagerFileExtensions = "*.spiecu;*.spitcu;*.spietc";
                    this.EcuFileExtensions = "*.spiecu";
                    this.TcuFileExtensions = "*.spitcu";
                    this.EtcFileExtensions = "*.spietc";
                    this.BCFileExtensions = "*.spibc";
                    this.CCFileExtensions = "*.spicc";
                    this.EcuLoggingFileExtensions = "*.spieculog";
                    this.TcuLoggingFileExtensions = "*.spitculog";
                    this.EtcLoggingFileExtensions = "*.spietclog";
                    this.CCLoggingFileExtensions = "*.spicclog";
                    this.BCLoggingFileExtensions = "*.spibclog";
                    this.CanRebrand = false;
                    this.PromptTermsAndConditions = true;
                    this.PortalURL = "https://portal.example/API/V1.0/api";
                    this.ManualURL = "http://info.demo-tune.example/";
                    this.AllowSupport = false;
                    this.AllowStartupMaps = true;
                    this.AllowUpdates = true;
                    break;
                // Code 4 is the only case that turns off PromptTermsAndConditions and
                // AllowStartupMaps. It also sets ManualURL to an empty string rather than leaving
                // it null.
                case 4:
                    this.TunerName = "OpenSource";
                    this.DeviceManagerFileExtensions = "*.osecu;*.ostcu;*.osetc";
                    this.EcuFileExtensions = "*.osecu";
                    this.TcuFileExtensions = "*.ostcu";
                    this.EtcFileExtensions = "*.osetc";
                    this.BCFileExtensions = "*.osbc";
                    this.CCFileExtensions = "*.oscc";
                    this.EcuLoggingFileExtensions = "*.oseculog";
                    this.TcuLoggingFileExtensions = "*.ostculog";
                    this.EtcLoggingFileExtensions = "*.osetclog";
                    this.CCLoggingFileExtensions = "*.oscclog";
                    this.BCLoggingFileExtensions = "*.osbclog";
                    this.CanRebrand = false;
                    this.PromptTermsAndConditions = false;
                    this.PortalURL = "https://portal.example/API/V1.0/api";
                    this.ManualURL = "";
                    this.AllowSupport = false;
                    this.AllowStartupMaps = false;
                    this.AllowUpdates = true;
                    break;
            }
        }

        /// <summary>
        /// Declared as int, while the constructor takes a short that is widened on assignment, so
        /// values outside the short range can still arrive here through the setter or
        /// deserialization.
        /// </summary>
        [DataMember]
        public virtual int CustomerCode { get; set; }

        [DataMember]
        public virtual string DeviceManagerFileExtensions { get; set; }

        [DataMember]
        public virtual string EcuFileExtensions { get; set; }

        [DataMember]
        public virtual string TcuFileExtensions { get; set; }

        [DataMember]
        public virtual string BCFileExtensions { get; set; }

        [DataMember]
        public virtual string CCFileExtensions { get; set; }

        [DataMember]
        public virtual string EtcFileExtensions { get; set; }

        [DataMember]
        public virtual string EcuLoggingFileExtensions { get; set; }

        [DataMember]
        public virtual string TcuLoggingFileExtensions { get; set; }

        [DataMember]
        public virtual string EtcLoggingFileExtensions { get; set; }

        [DataMember]
        public virtual string BCLoggingFileExtensions { get; set; }

        [DataMember]
        public virtual string CCLoggingFileExtensions { get; set; }

        [DataMember]
        public virtual string TunerName { get; set; }

        /// <summary>
        /// All four cases assign the same portal address and set AllowUpdates to true. Only the
        /// name, patterns, manual URL and the other flags differ between brands.
        /// </summary>
        [DataMember]
        public virtual string PortalURL { get; set; }

        [DataMember]
        public virtual string ManualURL { get; set; }

        /// <summary>
        /// These bool flags are false unless one of the four cases sets them, so an unknown code
        /// turns every feature off.
        /// </summary>
        [DataMember]
        public virtual bool CanRebrand { get; set; }

        [DataMember]
        public virtual bool PromptTermsAndConditions { get; set; }

        [DataMember]
        public virtual bool AllowSupport { get; set; }

        [DataMember]
        public virtual bool AllowStartupMaps { get; set; }

        [DataMember]
        public virtual bool AllowUpdates { get; set; }
    }
}
