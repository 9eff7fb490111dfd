/*
 * Connection states set by VastServer.Connect; negative values make request skip the server.
 */
namespace ImageServer.Classes
{
    public enum VastStatus
    {
        CONNECTEDDIGEST = 1,
        CONNECTEDBASIC = 2,
        NOTFOUND = 0,
        INVALIDUSER = -1,
        STATUS_ERROR = -2
    }
}
