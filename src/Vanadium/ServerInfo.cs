/*
 * Holds a server's title, which Parse takes from the "serverTitle" entry of a decoded JSON object.
 */
using System.Collections.Generic;

namespace Vanadium
{
    public class ServerInfo
    {
        public ServerInfo(string serverTitle)
        {
            ServerTitle = serverTitle;
        }

        public string ServerTitle {get; private set;}

        public static ServerInfo Parse(Dictionary<string, object> json)
        {
            // A null dictionary or a missing key gives a null title, and a value that is not a
            // string throws on the cast.
            return new ServerInfo((string)WebUtils.Get(json, "serverTitle"));
        }
    }
}
