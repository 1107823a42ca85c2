/*
 * Holds one document's metadata as plain properties: id, version and rootDocument are ints, size
 * is a long, and created_at is kept as a string.
 */
namespace BeldaTor
{
    public class Document
    {
        public int id { get; set; }
        public int version { get; set; }
        public int rootDocument { get; set; }
  
        public string entity { get; set; }
        public string entity_id { get; set; }
        public string comment { get; set; }
        public string filename { get; set; }
        public string fileType { get; set; }
        public long size { get; set; }
        public string document_uuid { get; set; }
        public string created_at { get; set; }
    }
}
