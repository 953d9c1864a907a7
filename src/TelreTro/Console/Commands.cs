using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace TelreTro.Console
{
    /// <summary>
    /// The developer console: finds the static methods marked [Console(group, command)] and runs
    /// a typed "group command args" line, converting each argument to the method's parameter.
    /// </summary>
    public static class Commands
    {
        private static Dictionary<string, MethodInfo> commands;

        private static string Key(string group, string command)
        {
            return (group + " " + command).ToLowerInvariant();
        }

        private static void Find()
        {
            if (commands != null) return;
            commands = new Dictionary<string, MethodInfo>();
            var methods = typeof(Commands).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));
            foreach (var method in methods)
            {
                var attribute = method.GetCustomAttribute<ConsoleAttribute>();
                if (attribute != null)
                    commands[Key(attribute.group, attribute.command)] = method;
            }
        }

        /// <summary>
        /// Runs the command and returns the console's answer. An unknown command or an argument
        /// that does not fit the parameter is answered with a message and runs nothing. Words past
        /// a last string parameter belong to it (e.g. "Game Log two words"). A command that
        /// throws passes its own exception on.
        /// </summary>
        public static string Run(string group, string command, params string[] args)
        {
            Find();
            MethodInfo method;
            if (!commands.TryGetValue(Key(group, command), out method))
                return string.Format("Unknown command '{0} {1}'", group, command);

            var parameters = method.GetParameters();
            if (parameters.Length > 0 && args.Length > parameters.Length && parameters[parameters.Length - 1].ParameterType == typeof(string))
            {
                var last = string.Join(" ", args.Skip(parameters.Length - 1));
                args = args.Take(parameters.Length - 1).Concat(new[] { last }).ToArray();
            }
            if (args.Length > parameters.Length || args.Length < parameters.Count(p => !p.HasDefaultValue))
                return string.Format("'{0} {1}' takes {2}", group, command, Usage(parameters));

            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i >= args.Length)
                {
                    values[i] = parameters[i].DefaultValue;
                    continue;
                }
                try
                {
                    var type = parameters[i].ParameterType;
                    values[i] = type.IsEnum
                        ? Enum.Parse(type, args[i], true)
                        : Convert.ChangeType(args[i], type, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return string.Format("Bad argument '{0}' for {1}: {2}", args[i], parameters[i].Name, Usage(parameters));
                }
            }

            if (Logger.Enabled)
                Debug.Log("Console: " + group + " " + command + " " + string.Join(" ", args));
            try
            {
                method.Invoke(null, values);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return "OK";
        }

        private static string Usage(ParameterInfo[] parameters)
        {
            if (parameters.Length == 0) return "no arguments";
            return string.Join(" ", parameters.Select(p => p.HasDefaultValue
                ? "[" + p.ParameterType.Name + " " + p.Name + "]"
                : p.ParameterType.Name + " " + p.Name));
        }
    }
}
