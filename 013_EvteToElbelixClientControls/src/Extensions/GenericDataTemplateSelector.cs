/*
 * Chooses a DataTemplate for an item from an ordered list of SourceDataTemplate entries declared
 * as XAML content. An entry matches when the item's type equals its TargetType or derives from it.
 * If the entry also sets a property name and value, the item's named property must equal that
 * value. When no entry matches, the base selector decides.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

[ContentProperty("Templates")]
public class GenericDataTemplateSelector : DataTemplateSelector
{
    private Collection<SourceDataTemplate> templates = [];
    public Collection<SourceDataTemplate> Templates => templates;
    public override DataTemplate? SelectTemplate(object? item, DependencyObject? container)
    {
        // The first matching entry wins, so place specific entries before general ones for the
        // same type.
        var sourceTemplate = Templates.FirstOrDefault(t =>
        {
            if (item == null)
            {
                return false;
            }

            var type = item.GetType();
            // IsSubclassOf ignores interfaces, so an interface TargetType never matches.
            if (type != t.TargetType && !type.IsSubclassOf(t.TargetType))
            {
                return false;
            }

            if (string.IsNullOrEmpty(t.TargetPropertyName) || t.TargetPropertyValue == null)
            {
                return true;
            }

            if (item != null)
            {
                // The name lookup is case-sensitive; a missing property rejects the entry.
                var descriptor = TypeDescriptor.GetProperties(item).Find(t.TargetPropertyName, false);
                if (descriptor != null)
                {
                    // The comparison uses TargetPropertyValue.Equals, so the types must agree: a
                    // string "1" does not equal an int 1.
                    return t.TargetPropertyValue.Equals(descriptor.GetValue(item));
                }
            }

            return false;
        });

        return sourceTemplate == null ? base.SelectTemplate(item, container) : sourceTemplate.Template;
    }
}
