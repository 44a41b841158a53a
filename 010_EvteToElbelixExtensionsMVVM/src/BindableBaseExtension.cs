/*
 * Lazily fills a backing field from a factory the first time it is read while still null.
 */
using System;
using Prism.Mvvm;

namespace EvteTo.Elbelix.Extensions.MVVM
{
    public static class BindableBaseExtension
    {
        public static T GetPropertyWithInit<T>(ref T field, Func<T> init)
        {
            // Only initialize when field == null
            var oldField = field;
            // For a non-nullable value type T this test is always false and init never runs; if
            // init returns null, the next call runs it again.
            if (oldField == null)
            {
                field = init();
                return field;
            }
            return oldField;
        }
    }
}
