/*
 * The program's start: configures log4net to the console.
 */
using log4net.Config;

namespace CYSAREX.Connector.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            BasicConfigurator.Configure();
            return 0;
        }
    }
}
