/*
 * Holds a JSON diff text with the MD5 hex of the object the diff was taken against, as built by
 * Notification.CreatePatch.
 */
namespace Common.CaldeTra.Classes
{
    public class JsonPatch
    {
        public string MD5Hash { get; set; }

        public string Patch { get; set; }

        public JsonPatch()
        {
        }

        public JsonPatch(string patch, string hash)
        {
            this.Patch = patch;
            this.MD5Hash = hash;
        }
    }
}
