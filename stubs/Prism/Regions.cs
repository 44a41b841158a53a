// Stand-in for the unserved Prism library: only the members that this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Prism.Common;
using Prism.Ioc;

namespace Prism.Regions
{
    public class NavigationParameters : ParametersBase
    {
    }

    public interface INavigationAware
    {
        /// <summary>
        /// Whether this existing view takes the navigation; otherwise a new view is made.
        /// </summary>
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IRegionNavigationJournal
    {
        /// <summary>
        /// Navigates the region back to the entry before the current one, when there is one.
        /// </summary>
        void GoBack();
    }

    public interface IRegionNavigationService
    {
        IRegion Region { get; }

        IRegionNavigationJournal Journal { get; }
    }

    public class NavigationContext
    {
        public NavigationContext(IRegionNavigationService navigationService, NavigationParameters parameters)
        {
            NavigationService = navigationService;
            Parameters = parameters ?? new NavigationParameters();
        }

        public IRegionNavigationService NavigationService { get; }

        public NavigationParameters Parameters { get; }
    }

    public interface IRegion
    {
        string Name { get; }

        IEnumerable<object> Views { get; }

        IEnumerable<object> ActiveViews { get; }

        void Activate(object view);

        void Deactivate(object view);

        void RequestNavigate(string target, NavigationParameters parameters = null);
    }

    public interface IRegionCollection
    {
        /// <summary>
        /// Throws KeyNotFoundException for a name that has no region.
        /// </summary>
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>
        /// Does nothing when the manager has no region of that name.
        /// </summary>
        void RequestNavigate(string regionName, string target, NavigationParameters parameters = null);

        /// <summary>
        /// A manager of its own for the regions of a view that carries it in the RegionManager
        /// attached property.
        /// </summary>
        IRegionManager CreateRegionManager();
    }

    /// <summary>
    /// A ContentControl or a Selector (such as a TabControl) that gets a RegionName becomes a region:
    /// it is added to the region manager of the nearest element above it that carries one in the
    /// RegionManager attached property, or else to the application's region manager.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        // Regions whose hosts have not loaded yet. The manager above a host may be set after its
        // region name, so they look for it again before any manager's regions are used.
        private static readonly List<(Region Region, Control Host)> unloadedRegions = new List<(Region Region, Control Host)>();

        private readonly RegionCollection regions = new RegionCollection();

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            ArgumentNullException.ThrowIfNull(regionTarget);
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        public static string GetRegionName(DependencyObject regionTarget)
        {
            ArgumentNullException.ThrowIfNull(regionTarget);
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionManager(DependencyObject target, IRegionManager regionManager)
        {
            ArgumentNullException.ThrowIfNull(target);
            target.SetValue(RegionManagerProperty, regionManager);
        }

        public static IRegionManager GetRegionManager(DependencyObject target)
        {
            ArgumentNullException.ThrowIfNull(target);
            return (IRegionManager)target.GetValue(RegionManagerProperty);
        }

        public IRegionCollection Regions
        {
            get
            {
                UpdateRegions();
                return regions;
            }
        }

        public IRegionManager CreateRegionManager() => new RegionManager();

        public void RequestNavigate(string regionName, string target, NavigationParameters parameters = null)
        {
            UpdateRegions();
            if (regions.ContainsRegionWithName(regionName))
            {
                regions[regionName].RequestNavigate(target, parameters);
            }
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not (ContentControl or Selector) || e.NewValue is not string name)
            {
                return;
            }
            var host = (Control)d;
            var region = new Region(name, host);
            Attach(region, host);
            unloadedRegions.Add((region, host));
            // Once in the tree, a scoped manager above the host takes the region.
            host.Loaded += (_, _) =>
            {
                unloadedRegions.Remove((region, host));
                Attach(region, host);
            };
        }

        private static void UpdateRegions()
        {
            foreach (var (region, host) in unloadedRegions.ToArray())
            {
                if (host.CheckAccess())
                {
                    Attach(region, host);
                }
            }
        }

        private static void Attach(Region region, DependencyObject host)
        {
            if (FindRegionManager(host) is not RegionManager manager || manager == region.Manager)
            {
                return;
            }
            region.Manager?.regions.Remove(region);
            manager.regions.Add(region);
            region.Manager = manager;
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            for (var current = element; current != null;
                 current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null))
            {
                if (GetRegionManager(current) is IRegionManager manager)
                {
                    return manager;
                }
            }
            var container = ContainerLocator.Container;
            return container != null && container.IsRegistered<IRegionManager>() ? container.Resolve<IRegionManager>() : null;
        }

        private sealed class RegionCollection : IRegionCollection
        {
            private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

            public IRegion this[string regionName] => regions.TryGetValue(regionName, out var region)
                ? region
                : throw new KeyNotFoundException($"The region manager has no region named '{regionName}'.");

            public bool ContainsRegionWithName(string regionName) => regions.ContainsKey(regionName);

            /// <summary>
            /// A later region of the same name replaces the earlier one.
            /// </summary>
            public void Add(IRegion region) => regions[region.Name] = region;

            public void Remove(IRegion region)
            {
                if (regions.TryGetValue(region.Name, out var existing) && existing == region)
                {
                    regions.Remove(region.Name);
                }
            }
        }
    }

    /// <summary>
    /// A region shows its one active view as the content of its host; a Selector host holds all the
    /// region's views as its items and selects the active one, and selecting another item activates
    /// it. Navigation makes the view
    /// registered under the target name (or reuses one made for that name which agrees to be the
    /// target), tells the old and the new view, and records the old entry in the journal.
    /// </summary>
    internal sealed class Region : IRegion, IRegionNavigationService, IRegionNavigationJournal
    {
        private readonly Control host;
        private readonly List<(object View, string Target)> views = new List<(object View, string Target)>();
        private readonly Stack<(string Target, NavigationParameters Parameters)> backStack = new Stack<(string Target, NavigationParameters Parameters)>();
        private (string Target, NavigationParameters Parameters)? current;
        private object activeView;

        public Region(string name, Control host)
        {
            Name = name;
            this.host = host;
            if (host is Selector selector)
            {
                selector.SelectionChanged += OnSelectionChanged;
            }
        }

        public string Name { get; }

        public RegionManager Manager { get; set; }

        public IEnumerable<object> Views => views.Select(v => v.View).ToList();

        public IEnumerable<object> ActiveViews => activeView == null ? Array.Empty<object>() : new[] { activeView };

        IRegion IRegionNavigationService.Region => this;

        public IRegionNavigationJournal Journal => this;

        public void Activate(object view)
        {
            if (!views.Any(v => v.View == view))
            {
                AddView(view, view.GetType().Name);
            }
            if (activeView == view)
            {
                return;
            }
            if (activeView != null)
            {
                SetActive(activeView, false);
            }
            activeView = view;
            Show(view);
            SetActive(view, true);
        }

        public void Deactivate(object view)
        {
            if (activeView != null && activeView == view)
            {
                activeView = null;
                Show(null);
                SetActive(view, false);
            }
        }

        public void RequestNavigate(string target, NavigationParameters parameters = null)
        {
            Navigate(target, parameters ?? new NavigationParameters(), true);
        }

        public void GoBack()
        {
            if (backStack.Count > 0)
            {
                var entry = backStack.Pop();
                Navigate(entry.Target, entry.Parameters, false);
            }
        }

        private void Navigate(string target, NavigationParameters parameters, bool record)
        {
            var context = new NavigationContext(this, parameters);
            var view = views.Where(v => v.Target == target).Select(v => v.View).FirstOrDefault(v => IsNavigationTarget(v, context));
            if (view == null)
            {
                view = ContainerLocator.Container.Resolve<object>(target);
                AddView(view, target);
            }
            if (activeView != null && activeView != view)
            {
                MvvmHelpers.ViewAndViewModelAction<INavigationAware>(activeView, n => n.OnNavigatedFrom(context));
            }
            if (record && current != null)
            {
                backStack.Push(current.Value);
            }
            current = (target, parameters);
            Activate(view);
            MvvmHelpers.ViewAndViewModelAction<INavigationAware>(view, n => n.OnNavigatedTo(context));
        }

        private void AddView(object view, string target)
        {
            views.Add((view, target));
            if (host is Selector selector)
            {
                selector.Items.Add(view);
            }
        }

        private void Show(object view)
        {
            if (host is Selector selector)
            {
                selector.SelectedItem = view;
            }
            else
            {
                ((ContentControl)host).Content = view;
            }
        }

        /// <summary>
        /// The selected item of a Selector host is the active view.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes of controls inside the views bubble up here too.
            if (e.OriginalSource != host)
            {
                return;
            }
            var selected = ((Selector)host).SelectedItem;
            if (selected == null)
            {
                if (activeView != null)
                {
                    Deactivate(activeView);
                }
            }
            else if (views.Any(v => v.View == selected))
            {
                Activate(selected);
            }
        }

        private static bool IsNavigationTarget(object view, NavigationContext context)
        {
            bool isTarget = true;
            MvvmHelpers.ViewAndViewModelAction<INavigationAware>(view, n => isTarget &= n.IsNavigationTarget(context));
            return isTarget;
        }

        private static void SetActive(object view, bool isActive)
        {
            MvvmHelpers.ViewAndViewModelAction<IActiveAware>(view, a => a.IsActive = isActive);
        }
    }
}
