// Stand-in for the unserved Prism library: only the members that this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Prism.Common
{
    public static class MvvmHelpers
    {
        /// <summary>
        /// Runs the action on the view when it is a T, and on its DataContext when that is a T.
        /// </summary>
        public static void ViewAndViewModelAction<T>(object view, Action<T> action) where T : class
        {
            if (view is T viewAsT)
            {
                action(viewAsT);
            }
            if (view is FrameworkElement element && element.DataContext is T viewModel && !ReferenceEquals(viewModel, view))
            {
                action(viewModel);
            }
        }
    }

    /// <summary>
    /// Named values handed to a navigation target or a dialog, in the order they were added.
    /// </summary>
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

        public void Add(string key, object value)
        {
            entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public void FromParameters(IEnumerable<KeyValuePair<string, object>> parameters)
        {
            entries.AddRange(parameters);
        }

        /// <summary>
        /// The first value under the key, or default(T) when there is none or it is not a T.
        /// </summary>
        public T GetValue<T>(string key)
        {
            foreach (var entry in entries)
            {
                if (entry.Key == key)
                {
                    return entry.Value is T value ? value : default;
                }
            }
            return default;
        }

        /// <summary>The first value under the key, or null.</summary>
        public object this[string key] => GetValue<object>(key);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
