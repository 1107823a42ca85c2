/*
 * Wraps a single url string with no other data or behaviour.
 */
namespace BeldaTor
{
    public class DocumentUrl
    {
        public string url { get; set; }
    }
}
