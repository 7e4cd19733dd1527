/*
 * Declares an internal contract passing command-line argument strings, returning bool.
 */
using System.Collections.Generic;

namespace CortexTools3.Interfaces
{
    interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
