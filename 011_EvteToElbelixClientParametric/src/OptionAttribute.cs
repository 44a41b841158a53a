using System;

namespace EvteTo.Elbelix.Client.Parametric
{
    /// <summary>
    /// The attribute for customizing property.
    /// </summary>
    /// <param name="name">The option name.</param>
    internal class OptionAttribute(string name) : Attribute
    {
        /// <summary>
        /// Gets the option name.
        /// </summary>
        public string Name { get; private set; } = name;

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string? Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is or contains sensitive data.
        /// </summary>
        public bool IsSensitiveData { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is a credential.
        /// </summary>
        public bool IsCredential { get; set; }
    }
}
