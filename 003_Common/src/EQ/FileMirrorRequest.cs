/*
 * Names a service together with a source root and a list of source paths.
 */
using System.Collections.Generic;

namespace Common.EQ
{
    public class FileMirrorRequest
    {
        public string ServiceName { get; set; }
        public string SourceRoot { get; set; }
        public List<string> SourcePaths { get; set; }
    }
}
