// Stand-in for JIRA Cloud's REST API (api/latest and agile/latest) on loopback: one user, the projects given, issues kept in memory.
using System;
using System.Linq;
using System.Net;

namespace JiraServer
{
    public static class Program
    {
        // JiraServer PORT EMAIL API_TOKEN [KEY=Name ...]
        public static int Main(string[] args)
        {
            if (args.Length < 3 || !int.TryParse(args[0], out int port) || args.Skip(3).Any(a => !a.Contains('=')))
            {
                Console.Error.WriteLine("usage: JiraServer PORT EMAIL API_TOKEN [KEY=Name ...]");
                return 2;
            }
            string prefix = "http://127.0.0.1:" + port + "/";
            var jira = new Jira(prefix, args[1], args[2], args.Skip(3).Select(a => a.Split('=', 2)).Select(p => new Project(p[0], p[1])).ToList());
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("JIRA stand-in listening on " + prefix);
            // One request at a time here; JIRA Cloud serves them concurrently.
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                jira.Handle(context);
            }
        }
    }
}
