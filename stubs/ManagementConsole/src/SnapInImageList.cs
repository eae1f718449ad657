// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the snap-in's small icons, given as strips of
// square images; ImageIndex values count across the strips in the order they were added.
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.ManagementConsole
{
    public sealed class SnapInImageList
    {
        private readonly List<Image> strips = new List<Image>();

        internal SnapInImageList()
        {
        }

        /// <summary>Pixels of this colour are drawn transparent.</summary>
        public Color TransparentColor { get; set; }

        public void AddStrip(Image strip)
        {
            lock (strips)
            {
                strips.Add(strip);
            }
        }

        internal Image[] Strips
        {
            get { lock (strips) { return strips.ToArray(); } }
        }
    }
}
