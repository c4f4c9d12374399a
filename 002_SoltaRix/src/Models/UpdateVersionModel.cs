/*
 * Data record for one available version: description, file name, size, MD5 text, minimum speed,
 * local URL, download URLs, id, version number and name.
 */
using System;

namespace SoltaRix.Models
{
    /// <summary>
    /// Lets the runtime's binary formatters serialize instances.
    /// </summary>
    [Serializable]
    public class UpdateVersionModel
    {
        public string desc { get; set; }

        public string fileName { get; set; }

        public int fileSize { get; set; }

        public string md5 { get; set; }

        public int minSpeedKB { get; set; }

        public string urlLocal { get; set; }

        public string[] urls { get; set; }
         
        public int verId { get; set; }

        public long version { get; set; }

        public string versionName { get; set; }
    }
}
