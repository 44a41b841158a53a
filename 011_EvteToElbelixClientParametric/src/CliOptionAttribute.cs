using System;
using System.Collections.Generic;
using System.CommandLine;
using System.Linq;

namespace EvteTo.Elbelix.Client.Parametric
{
    /// <summary>
    /// The attribute for generating System.CommandLine options.
    /// </summary>
    /// <param name="name">The option name.</param>
    internal class CliOptionAttribute(string name) : OptionAttribute(name)
    {
        /// <summary>
        /// Gets or sets the alias.
        /// </summary>
        public string[]? Alias { get; set; }

        /// <summary>
        /// Gets a value indicating whether the option name is case-insensitive.
        /// </summary>
        public bool IsCaseInsensitive { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the option is required.
        /// </summary>
        public bool Required { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the option is hidden.
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        /// Every name and alias is emitted with "-", "--" and "/" prefixes, so "name" with alias
        /// "n" yields six tokens: -name, -n, --name, --n, /name, /n.
        /// </summary>
        private string[] GetAlias()
        {
            var alias = new List<string> { Name };

            if (Alias != null)
            {
                alias.AddRange(Alias);
            }

            return [.. alias.Select(a => $"-{a}").Concat(alias.Select(a => $"--{a}")).Concat(alias.Select(a => $"/{a}"))];
        }

        /// <summary>
        /// Gets the option.
        /// </summary>
        /// <param name="paramType">The property type.</param>
        /// <returns>The CLI option.</returns>
        public Option GetOption(Type paramType)
        {
            // Nullable bool is mapped to plain bool so the option behaves as a flag; an unset flag
            // therefore parses as false rather than null.
            if (paramType == typeof(bool?))
            {
                paramType = typeof(bool);
            }

            // Option<T> is built by reflection because the value type is only known from the
            // property at runtime; the (aliases, description) constructor must exist for every
            // property type used.
            var option = (Activator.CreateInstance(typeof(Option<>).MakeGenericType([paramType]), [GetAlias(), Description]) as Option)!;

            option.IsRequired = Required;
            option.IsHidden = IsHidden;

            return option;
        }
    }
}
