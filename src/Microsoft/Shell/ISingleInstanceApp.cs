/*
 * One-method contract taking external command-line argument strings and returning a bool result.
 */
namespace Microsoft.Shell
{
    using System.Collections.Generic;

    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
