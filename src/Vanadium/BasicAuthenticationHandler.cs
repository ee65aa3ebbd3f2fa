/*
 * Builds the HTTP Basic Authorization value once, as Base64 of the UTF-8 "user:token", and Auth
 * sets it on each request it is given.
 */
using System;
using System.Text;
using UnityEngine.Networking;

namespace Vanadium
{
    public class BasicAuthenticationHandler
    {
        public BasicAuthenticationHandler(string user, string apiToken)
        {
            _header = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + apiToken));
        }

        readonly string _header;

        public void Auth(UnityWebRequest request)
        {
            request.SetRequestHeader("Authorization", _header);
        }
    }
}
