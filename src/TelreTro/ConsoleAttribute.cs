using System;

namespace TelreTro
{
    /// <summary>
    /// Marks a static method as the developer console command "group command".
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ConsoleAttribute : Attribute
    {
        public readonly string group;
        public readonly string command;

        public ConsoleAttribute(string group, string command)
        {
            this.group = group;
            this.command = command;
        }
    }
}
