/*
 * Describes one match rule for GenericDataTemplateSelector; that selector never reads Description.
 */
using System;
using System.Windows;

namespace EvteTo.Elbelix.Client.Controls.Extensions;

public class SourceDataTemplate
{
    public Type TargetType { get; set; }
    public string TargetPropertyName { get; set; }
    public object TargetPropertyValue { get; set; }
    public DataTemplate Template { get; set; }
    public string Description { get; set; }
}
