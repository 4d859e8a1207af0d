/*
 * Declares one method that takes argument strings and returns a bool.
 */
using System.Collections.Generic;

namespace Renveto.ZPVIP
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
