using System.Collections.Generic;
using RestSharp;

namespace Renveto.ZPVIP.ServerApi
{
    /// <summary>
    /// Common headers, parameters and cookies of the program's requests, and what to do when the
    /// server says the login is no longer valid.
    /// </summary>
    public abstract class ServerApiFactory
    {
        public abstract Dictionary<string, string> Headers();

        public abstract void AddCommonParameters(RestRequest request);

        public abstract void AddCommonCookies(RestRequest request);

        public abstract void OnLoginFailure();
    }
}
