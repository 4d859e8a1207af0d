using System;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP.Router
{
    /// <summary>
    /// A router link split into its path ("zpvip://native/main") and its decoded "data" parameter.
    /// </summary>
    public class RouterSchemeVO
    {
        public string FullPath { get; set; }

        public string Data { get; set; }
    }

    public static class RouterSchemeHelper
    {
        public static RouterSchemeVO Convert(Uri uri)
        {
            return new RouterSchemeVO
            {
                FullPath = uri.GetLeftPart(UriPartial.Path),
                Data = UrlUtils.ParseQuery(uri.Query)["data"]
            };
        }
    }
}
