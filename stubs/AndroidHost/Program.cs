/*
 * Starts the host on the console, not through an Android activity.
 */
using System;
using System.Text;

namespace AndroidHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            new DeviceHost(Console.Out).Run(Console.In);
        }
    }
}
