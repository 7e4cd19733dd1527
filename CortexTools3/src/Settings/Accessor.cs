/*
 * Holds one CortexConfigurationManager, built once in the static constructor and shared by every
 * instance through Manager.
 */
namespace CortexTools3.Settings
{
    public class Accessor
    {
        private static CortexConfigurationManager manager;

        static Accessor()
        {
            Accessor.manager = new CortexConfigurationManager();
        }
        internal CortexConfigurationManager Manager { get { return manager; } private set { } }
    }
}
