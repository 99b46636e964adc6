// Stand-in for DesperateDevs.Logging (fabl): named loggers that print "[name] message" to the console.
using System;

#pragma warning disable CS8981
namespace DesperateDevs.Logging
{
    public static class fabl
    {
        public static Logger GetLogger(string name) => new Logger(name);
    }

    public class Logger
    {
        public readonly string name;

        public Logger(string name)
        {
            this.name = name;
        }

        public void Debug(string message) => Console.WriteLine($"[{name}] {message}");
    }
}
