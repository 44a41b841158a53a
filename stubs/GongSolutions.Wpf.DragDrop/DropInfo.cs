// Stand-in for the gong-wpf-dragdrop library, which is not served here; written from this project's
// callers only (015 EntitlementsViewModel.FavoriteDropHandler and the view-model's DropHandler property).
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>Handles drags over and drops onto an element marked with DragDrop.IsDropTarget.</summary>
    public interface IDropTarget
    {
        /// <summary>Sets <see cref="IDropInfo.Effects"/>; DragDropEffects.None refuses the drop.</summary>
        void DragOver(IDropInfo dropInfo);

        void Drop(IDropInfo dropInfo);
    }

    /// <summary>Where a drag started: the dragged item and the collection it came from.</summary>
    public interface IDragInfo
    {
        object SourceItem { get; }
        IEnumerable SourceCollection { get; }
        int SourceIndex { get; }
        UIElement VisualSource { get; }
    }

    /// <summary>What is being dropped and where.</summary>
    public interface IDropInfo
    {
        /// <summary>The dragged item, or the raw IDataObject when the drag did not start from a drag source here.</summary>
        object Data { get; }

        /// <summary>Set when the drag started from an element marked with DragDrop.IsDragSource.</summary>
        IDragInfo DragInfo { get; }

        /// <summary>The item under the mouse, or null.</summary>
        object TargetItem { get; }

        /// <summary>The target ItemsControl's ItemsSource (or Items), or null when the target is not an ItemsControl.</summary>
        IEnumerable TargetCollection { get; }

        /// <summary>Index in TargetCollection before which the data goes; its Count when dropped past the last item.</summary>
        int InsertIndex { get; }

        UIElement VisualTarget { get; }

        /// <summary>Set by IDropTarget.DragOver.</summary>
        DragDropEffects Effects { get; set; }

        DragDropKeyStates KeyStates { get; }
    }

    internal sealed class DragInfo : IDragInfo
    {
        public DragInfo(object sourceItem, IEnumerable sourceCollection, int sourceIndex, UIElement visualSource)
        {
            SourceItem = sourceItem;
            SourceCollection = sourceCollection;
            SourceIndex = sourceIndex;
            VisualSource = visualSource;
        }

        public object SourceItem { get; }
        public IEnumerable SourceCollection { get; }
        public int SourceIndex { get; }
        public UIElement VisualSource { get; }
    }

    public class DropInfo : IDropInfo
    {
        public DropInfo(object data, IDragInfo dragInfo, object targetItem, IEnumerable targetCollection,
            int insertIndex, UIElement visualTarget, DragDropKeyStates keyStates)
        {
            Data = data;
            DragInfo = dragInfo;
            TargetItem = targetItem;
            TargetCollection = targetCollection;
            InsertIndex = insertIndex;
            VisualTarget = visualTarget;
            KeyStates = keyStates;
        }

        public object Data { get; }
        public IDragInfo DragInfo { get; }
        public object TargetItem { get; }
        public IEnumerable TargetCollection { get; }
        public int InsertIndex { get; }
        public UIElement VisualTarget { get; }
        public DragDropEffects Effects { get; set; }
        public DragDropKeyStates KeyStates { get; }
    }
}
