/*
 * Holds the 16 header bytes written into scrambled logs and the byte XORed with their text.
 */
namespace GaldaLor.SnapManager
{
    public class marker
    {
        public marker()
        {
        }
        public static byte[] markerdata = { 0xf7, 0x50, 0xe6, 0xc3, 0x38, 0xee, 0x11, 0xd1, 0x85, 0xe5, 0x00, 0xc0, 0x4f, 0xc2, 0x95, 0xee };
        public static byte key = 0x87;
    }
}
