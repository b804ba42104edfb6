// Stand-in for the Leviton cloud API: activates the scenes it holds, on the loopback base URL it is given.
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace LevitonCloudStandIn
{
    public class LevitonCloud
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly ISet<string> _sceneIds;

        public LevitonCloud(string baseUrl, params string[] sceneIds)
        {
            _sceneIds = new HashSet<string>(sceneIds);
            _listener.Prefixes.Add(baseUrl);
            _listener.Start();
            Task.Run(Serve);
        }

        // Each activation heard, as "residenceId/sceneId".
        public List<string> Activated { get; } = new List<string>();

        private void Serve()
        {
            while (true)
            {
                var context = _listener.GetContext();
                var match = Regex.Match(context.Request.Url.AbsolutePath, "/Residences/([^/]+)/scenes/([^/]+)/activate$");
                var held = context.Request.HttpMethod == "POST" && match.Success && _sceneIds.Contains(match.Groups[2].Value);
                if (held)
                {
                    Activated.Add(match.Groups[1].Value + "/" + match.Groups[2].Value);
                }
                context.Response.StatusCode = held ? 200 : 404;
                context.Response.Close();
            }
        }
    }
}
