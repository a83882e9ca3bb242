/*
 * Plain data holder pairing a part number with its ETag, CRC64 string and length.
 */
namespace CyleVia.PortalApp.Models.ViewModels
{
    public class PartETagModel
    {
        public int PartNumber { get; set; }
        public string ETag { get; set; }
        public string Crc64 { get; set; }
        public long Length { get; set; }
    }
}
