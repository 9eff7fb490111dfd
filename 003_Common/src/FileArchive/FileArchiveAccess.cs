/*
 * Lists the event, users, organizers and federations that an archived file is limited to.
 * HasFullAccess is true only when no EventID is set and all three ID lists are empty.
 */
using System.Collections.Generic;

namespace Common.FileArchive
{
    public class FileArchiveAccess
    {
        public int? EventID { get; set; }
        public List<int> UserIds { get; set; } = new List<int>();
        public List<int> OrganizerIds { get; set; } = new List<int>();
        public List<int> FederationIds { get; set; } = new List<int>();

        public bool HasFullAccess => 
            UserIds.Count == 0 && 
            !EventID.HasValue && 
            OrganizerIds.Count == 0 && 
            FederationIds.Count == 0;
    }
}
