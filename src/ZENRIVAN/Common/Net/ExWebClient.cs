/*
 * Sets each request's timeout by overriding the request that WebClient builds, and for HTTP
 * requests also sets the keep-alive choice and the read/write timeout.
 */
using System;
using System.Net;

namespace ZENRIVAN.Common.Net
{
    /// <summary>
    /// WebClient with a request timeout (milliseconds) and a choice of keep-alive connections.
    /// </summary>
    public class ExWebClient : WebClient
    {
        public ExWebClient(bool keepAlive)
        {
            KeepAlive = keepAlive;
            // 100000 ms is 100 seconds, and a new value takes effect on the next request.
            Timeout = 100000;
        }

        public bool KeepAlive { get; set; }
        public int Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request != null)
                request.Timeout = Timeout;

            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                httpRequest.KeepAlive = KeepAlive;
                httpRequest.ReadWriteTimeout = Timeout;
            }

            return request;
        }
    }
}
