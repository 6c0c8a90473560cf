using System;
using System.Collections.Generic;

namespace MIVEZA.License.UI
{
    /// <summary>
    /// The command line's parameters: "-name value", "/name value", "-name:value" or "-name=value"; a parameter
    /// without a value reads "true". The names are compared without regard to case.
    /// </summary>
    internal class CommandLineParser
    {
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CommandLineParser(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].Length < 2 || (args[i][0] != '-' && args[i][0] != '/'))
                    continue;
                string name = args[i].TrimStart('-', '/');
                int separator = name.IndexOfAny(new[] { ':', '=' });
                if (separator > 0)
                    _parameters[name.Substring(0, separator)] = name.Substring(separator + 1);
                else if (i + 1 < args.Length && !args[i + 1].StartsWith("-"))
                    _parameters[name] = args[++i];
                else
                    _parameters[name] = "true";
            }
        }

        /// <summary>The value of the parameter, or null when it is not given.</summary>
        public string this[string name]
        {
            get { return _parameters.TryGetValue(name, out var value) ? value : null; }
        }
    }
}
