/*
 * WebClient whose HTTP requests get a 1 MiB receive buffer on their service point.
 */
using System;
using System.Net;

namespace Renlenia.Online.Installer
{
    class InstallerWebClient : WebClient
    {
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest req = base.GetWebRequest(address);
            ((HttpWebRequest) req).ServicePoint.ReceiveBufferSize = 1048576;
            return req;
        }
    }
}
