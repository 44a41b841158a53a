/*
 * Checks two WPF value converters on paths that need only WindowsBase: the enum-to-localized-text
 * converter, which reaches its IStringLocalizer through Prism's process-wide ContainerLocator, and
 * the multi-value logical-and converter. The enum test builds a Unity container, puts a
 * dictionary-backed localizer in it and installs that container in the locator before making the
 * converter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Converters;
using EvteTo.Elbelix.Client.Controls.Extensions;
using Microsoft.Extensions.Localization;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;

namespace EvteTo.Elbelix.Client.Tests
{
    /// <summary>
    /// The collection name ties this class to the other classes that set ContainerLocator, so xunit
    /// runs them one after the other and not in parallel.
    /// </summary>
    [Collection(ClientHosts.Name)]
    public class ControlsTests
    {
        [Fact]
        public void EnumShowsAsItsLocalizedDisplayNameAndConvertsBack()
        {
            var container = new UnityContainerExtension(new UnityContainer());
            // The keys take the form type name, dot, member name: the asserts below expect
            // RemoteProtocol.Blast to show as "Blast Extreme" and "Microsoft RDP" to map back to
            // RemoteProtocol.RDP.
            container.RegisterInstance<IStringLocalizer>(new DictionaryLocalizer(new Dictionary<string, string>
            {
                ["RemoteProtocol.Blast"] = "Blast Extreme",
                ["RemoteProtocol.RDP"] = "Microsoft RDP",
            }));
            // The converter has no constructor argument, so this process-wide container is the one
            // it gets the localizer from.
            ContainerLocator.SetContainerExtension(container);
            var converter = new ConvertEnumToLocalizeString();

            Assert.Equal("Blast Extreme", converter.Convert(RemoteProtocol.Blast, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(RemoteProtocol.RDP, converter.ConvertBack("Microsoft RDP", typeof(RemoteProtocol), null, CultureInfo.InvariantCulture));
            // Text that matches no member's display name comes back unchanged instead of failing.
            Assert.Equal("unknown text", converter.ConvertBack("unknown text", typeof(RemoteProtocol), null, CultureInfo.InvariantCulture));
            // A value that is not an enum, here the int 42, must throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => converter.Convert(42, typeof(string), null, CultureInfo.InvariantCulture));
        }

        // Visibility and DpiScale live in PresentationCore, whose module initializer loads a
        // native Windows library, so the visibility converters and the DPI scaling can't be
        // reached on Linux; the logical-and converter needs only WindowsBase.
        [Fact]
        public void LogicalAndIsTrueOnlyWhenEveryValueIsTrue()
        {
            var and = new LogicalAndConverter();
            Assert.Equal(true, and.Convert(new object[] { true, true }, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(false, and.Convert(new object[] { true, false }, typeof(bool), null, CultureInfo.InvariantCulture));
            // DependencyProperty.UnsetValue counts as not true, so a binding that has no value yet
            // makes the result false.
            Assert.Equal(false, and.Convert(new object[] { true, DependencyProperty.UnsetValue }, typeof(bool), null, CultureInfo.InvariantCulture));
            // An empty array gives true, since no value in it is false.
            Assert.Equal(true, and.Convert(Array.Empty<object>(), typeof(bool), null, CultureInfo.InvariantCulture));
            // The converter must be an IMultiValueConverter to serve a MultiBinding.
            Assert.IsAssignableFrom<System.Windows.Data.IMultiValueConverter>(and);
        }

        /// <summary>
        /// Returns the stored text for a known name; for an unknown name it returns the name itself
        /// with ResourceNotFound set, the third constructor argument.
        /// </summary>
        private class DictionaryLocalizer(Dictionary<string, string> texts) : IStringLocalizer
        {
            public LocalizedString this[string name] =>
                texts.TryGetValue(name, out var text) ? new LocalizedString(name, text) : new LocalizedString(name, name, true);

            /// <summary>
            /// Format arguments are dropped: the plain text is returned.
            /// </summary>
            public LocalizedString this[string name, params object[] arguments] => this[name];

            /// <summary>
            /// includeParentCultures is ignored, since the dictionary has a single culture.
            /// </summary>
            public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) =>
                texts.Select(t => new LocalizedString(t.Key, t.Value));
        }
    }
}
