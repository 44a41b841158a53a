/*
 * Keeps a small toolbar window placed relative to its owner window. It starts minimized, and once
 * loaded it centers itself at the top of the owner's monitor, clamps into the owner's area and
 * checks whether it sits on that monitor's top edge. The position is stored as fractions of the
 * current monitor's bounds. When the owner moves or is activated, Reposition applies those
 * fractions again, either against the owner's area or against the selected monitors. A drag ends
 * with clamping, a docking check and a fresh save. The docked, pinned and auto-hide flags together
 * choose one of three visual states and raise change notifications for bindings.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Infra;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;

namespace EvteTo.Elbelix.Client.Remote.Views
{
/// <summary>
/// This ShadeBar window is tightly coupled with RemoteWindow and is intended to be usable on remote ShadeBar content view only.
/// </summary>
public partial class RemoteShadeBar : Window, INotifyPropertyChanged
{
  public event PropertyChangedEventHandler PropertyChanged;

  /// <summary>
  /// These strings must match the VisualState names declared on LayoutRoot, because
  /// UpdateVisualState passes them to VisualStateManager by name.
  /// </summary>
  private const string StatePinned = "PinnedState";
  private const string StateUnpinned = "UnpinnedState";
  private const string StateFloating = "FloatingState";

  /// <summary>
  /// Values returned by TabletControlOpacityValue: OneBit (1/256, nearly transparent but not zero)
  /// when docked and unpinned, and Zero otherwise.
  /// </summary>
  private const double OneBit = 1.0 / 256.0;
  private const double Zero = 0.0;

  /// <summary>
  /// The bar's top-left as fractions of the monitor it was last on. Example: a window at X=2880 on
  /// a monitor starting at 1920 with width 1920 gives (2880-1920)/1920 = 0.5. SaveRelativeLocation
  /// writes it and the reposition helpers read it.
  /// </summary>
  private Point relativeLocation;
  private IMonitorService monitorService;
  private ILogger logger;

  private bool isDocked = false;
  private bool isPinned = false;
  private bool isCollapsed = false;
  private bool isAutoHide = false;
  /// <summary>
  /// Set through UpdateAutoHideStatus and reset on Show. While it is true, the bar does not
  /// auto-hide even after the mouse leaves.
  /// </summary>
  private bool isCommandbarFlyoutOpen = false;

  /// <summary>
  /// When this is a non-empty list, Reposition fits the bar to these monitors instead of the
  /// owner's area.
  /// </summary>
  private List<IMonitor> selectedMonitors;

  private double autoHideTransform = -38.0f;

  /// <summary>
  /// Constructor
  /// </summary>
  /// <param name="remoteWindow">The owner RemoteWindow</param>
  /// <param name="monitorService">The service to retrieve monitor information, which is expected to be singleton.</param>
  /// <param name="logger">The logger to record the operations to RemoteShadeBar.</param>
  public RemoteShadeBar(Window remoteWindow, IMonitorService monitorService, ILogger logger)
  {
    this.Owner = remoteWindow;
    this.monitorService = monitorService;
    this.logger = logger;

    // The bar is created minimized and only restored to Normal in the deferred Loaded work, after
    // it has been placed at the top center.
    WindowState = WindowState.Minimized;
    // Captured once at construction, so the first placement uses the monitor the owner is on now.
    var monitorRect = remoteWindow.GetMonitorRect();
    Loaded += delegate
    {
      // Deferred through the dispatcher so placement runs after loading. The order is: place,
      // clamp into the owner, save the fractions, then test docking (which may move the bar to the
      // top edge). The bar then starts auto-hidden unless the mouse is already over it.
      SafeDispatcher.BeginInvoke(this, () =>
      {
        WindowState = WindowState.Normal;
        this.TopCenter(monitorRect);

        RestrictInOwner();
        SaveRelativeLocation();
        IsDocked = DockToTop();
        IsAutoHide = !this.IsMouseOver;
      });

      EventHandler window_LocationChanged = delegate
      {
        logger.For().Debug("LocationChanged: {Left} x {Top}", Left, Top);
        SaveRelativeLocation();
      };

      SizeChangedEventHandler window_SizeChanged = (d, e) =>
      {
        logger.For().Debug("SizeChanged: {NewSize}", e.NewSize);
        RestrictInOwner();
      };

      // When the owner moves, the bar follows by its saved fractions through a deferred
      // Reposition. When the owner is resized, the bar is only clamped into the new bounds.
      EventHandler owner_LocationChanged = delegate
      {
        logger.For().Debug("Owner:LocationChanged: {Location}", Owner.GetWindowRect().Location);
        SafeDispatcher.BeginInvoke(this, () => Reposition());
      };

      SizeChangedEventHandler owner_SizeChanged = delegate (object d, SizeChangedEventArgs e)
      {
        logger.For().Debug("Owner:SizeChanged: {NewSize}", e.NewSize);
        SafeDispatcher.BeginInvoke(this, () => RestrictInOwner());
      };

      EventHandler owner_Activated = delegate
      {
        Reposition();
      };

      // After the owner renders, the bar is brought back on top, but only if its window still
      // exists and is visible.
      EventHandler owner_ContentRendered = delegate (object s, EventArgs e)
      {
        if (this.IsWindow() && this.IsVisible)
        {
          this.SetTopWindow();
        }
      };

      LocationChanged += window_LocationChanged;
      SizeChanged += window_SizeChanged;
      Owner.LocationChanged += owner_LocationChanged;
      Owner.SizeChanged += owner_SizeChanged;
      Owner.Activated += owner_Activated;
      Owner.ContentRendered += owner_ContentRendered;
    };

    IsVisibleChanged += (s, e) => logger.For().Info("The remote window shadebar {Title} is {visibility}.", Title, Visibility);
    Closed += (s, e) => logger.For().Info("The remote window shadebar {Title} has been closed.", Title);
    // Every close request is cancelled here; visibility is handled through Show and Hide.
    Closing += (_, e) => e.Cancel = true;

    InitializeComponent();
  }

  /// <summary>
  /// Whether the shade bar is docked to the top of its monitor.
  /// </summary>
  public bool IsDocked
  {
    get => isDocked;
    // Setting this to true saves the fractions again, because docking may have just moved the bar.
    // The opacity notification is raised because that value depends on this flag. This setter does
    // not update the visual state; UpdateDockingStatus does.
    private set
    {
      this.SetProperty(ref isDocked, value);
      if (value)
      {
        this.SaveRelativeLocation();
      }
      RaisePropertyChanged(nameof(TabletControlOpacityValue));
    }
  }

  public List<IMonitor> SelectedMonitors
  {
    set
    {
      selectedMonitors = value;
    }
  }

  public bool IsPinned
  {
    get => isPinned;
    // The pin state is written to the current user's registry as a string, and only when it
    // changes. Change notifications are raised either way.
    set {
      if (isPinned != value) {
        Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\EvteTo, Inc.\\EvteTo VDM\\Client", "InitialPinState", value, Microsoft.Win32.RegistryValueKind.String);
      }
      this.SetProperty(ref isPinned, value);
      RaisePropertyChanged(nameof(TabletControlOpacityValue));
    }
  }

  public double TabletControlOpacityValue
  {
    // Example: docked and unpinned gives 1/256; floating, or docked and pinned, gives 0.
    get => IsDocked && !isPinned ? OneBit : Zero;
  }

  public bool IsCollapsed
  {
    get => isCollapsed;
    set => this.SetProperty(ref isCollapsed, value);
  }

  public bool IsAutoHide
  {
    get => isAutoHide;
    set
    {
      // Only a real change updates the visual state, so repeated mouse events with the same result
      // do nothing.
      if (isAutoHide != value)
      {
        this.SetProperty(ref isAutoHide, value);
        UpdateVisualState();
      }
    }
  }

  public double AutoHideTransform
  {
    get => autoHideTransform;
    set => this.SetProperty(ref autoHideTransform, value);
  }

  /// <summary>
  /// The placement methods return early unless the owner is a live, visible window that is not
  /// minimized.
  /// </summary>
  public bool IsOwnerValid { get => Owner.IsWindow() && Owner.IsVisible && Owner.WindowState != WindowState.Minimized; }

  /// <summary>
  /// The union of the owner's frame and its whole monitor, so the bar may sit anywhere on that
  /// monitor. Example: a frame of (100,100,800x600) on a monitor of (0,0,1920x1080) gives
  /// (0,0,1920x1080).
  /// </summary>
  private Rect OwnerBounds { get => Rect.Union(Owner.GetExtendedFrameBounds(), Owner.GetMonitorRect()); }

  public bool IsValid { get => this.IsWindow() && this.IsVisible; }


  #region command
  private DelegateCommand dockCommand;
  private DelegateCommand togglePinCommand;
  private DelegateCommand toggleCollapseCommand;

  /// <summary>
  /// Each command is created on first access and reused after that.
  /// </summary>
  public DelegateCommand DockCommand =>
    dockCommand ?? (dockCommand = new DelegateCommand(
        () =>
        {
          // Forced docking snaps the bar to the monitor top however far away it is.
          IsDocked = DockToTop(true);
        }
        ));
  public DelegateCommand TogglePinCommand =>
    togglePinCommand ?? (togglePinCommand = new DelegateCommand(
        () =>
        {
          // Pinning turns auto-hide off and unpinning turns it on, whatever the mouse position.
          IsPinned = !IsPinned;
          IsAutoHide = !IsPinned;
        }
        ));

  public DelegateCommand ToggleCollapseCommand =>
    toggleCollapseCommand ?? (toggleCollapseCommand = new DelegateCommand(
        () =>
        {
          IsCollapsed = !IsCollapsed;
        }
        ));
  #endregion



  /// <summary>
  /// Checks docking without force after a drag. The visual state is refreshed only when the flag
  /// flips.
  /// </summary>
  private void UpdateDockingStatus()
  {
    var oldIsDocked = IsDocked;
    var newIsDocked = DockToTop(false);
    if (oldIsDocked != newIsDocked)
    {
      IsDocked = newIsDocked;
      UpdateVisualState();
    }
  }

  /// <summary>
  /// While the flyout is open the bar stays shown. Once it closes, auto-hide follows the mouse
  /// again.
  /// </summary>
  public void UpdateAutoHideStatus(bool flyoutOpen)
  {
    this.isCommandbarFlyoutOpen = flyoutOpen;
    IsAutoHide = !IsMouseOver && !isCommandbarFlyoutOpen;
  }

  /// <summary>
  /// This member hides Window.Show, so a call made through a Window reference skips the flyout
  /// reset and the Reposition.
  /// </summary>
  public new void Show()
  {
    base.Show();

    isCommandbarFlyoutOpen = false;
    Reposition();
  }

  public new void Hide()
  {
    // The fractions are saved before hiding so that the Reposition in a later Show restores the
    // same spot. The whole step is skipped once the handle is gone.
    if (this.IsWindow() && !this.IsDisposed())
    {
      SaveRelativeLocation();
      base.Hide();
    }
  }

  private void SaveRelativeLocation()
  {
    if (!IsValid)
      return;

    var windowRect = this.GetWindowRect();
    // AtOrPrimary resolves the monitor under the bar's handle or falls back to the primary
    // monitor. Example: a window at (2880,0) on monitor (1920,0,1920x1080) gives (0.5,0).
    var monitor = monitorService.AtOrPrimary(monitorService.GetMonitorFromWindow(this.Handle()));
    relativeLocation.X = (windowRect.X - monitor.Bounds.X) / monitor.Bounds.Width;
    relativeLocation.Y = (windowRect.Y - monitor.Bounds.Y) / monitor.Bounds.Height;
    logger.For(nameof(SaveRelativeLocation)).Debug("SaveRelativeLocation: {relativeLocation}", relativeLocation);
  }

  private void Reposition()
  {
    if (!IsOwnerValid || !IsValid)
      return;

    (Rect TargetBounds, Point relativeLocation)? moveTo =
        selectedMonitors == null || !selectedMonitors.Any()
        ? GetRepositionOnSingleMonitor(OwnerBounds)
        : GetRepositionOnAllMonitor(selectedMonitors);

    if (moveTo.HasValue)
      this.MoveTo(moveTo.Value.TargetBounds, moveTo.Value.relativeLocation);

  }

  /// <summary>
  /// If no selected monitor fully contains the bar, the saved fractions are applied to the selected
  /// monitor with the lowest Index. If one contains it and the bar is docked, the bar keeps its X
  /// fraction and gets Y fraction 0 on that monitor. Otherwise there is no move. Reposition only
  /// calls this with a non-empty list, so First has an element.
  /// </summary>
  private (Rect TargetBounds, Point relativeLocation)? GetRepositionOnAllMonitor(List<IMonitor> selectedMonitorList)
  {
    Rect windowBounds = this.GetExtendedFrameBounds();
    Rect? ownerBounds = selectedMonitorList.Find(m => m.Bounds.Contains(windowBounds))?.Bounds;
    Rect firstSelectedBounds = selectedMonitorList.OrderBy(m => m.Index).First().Bounds;

    if (!ownerBounds.HasValue)
    {
      logger.For(nameof(GetRepositionOnAllMonitor)).Debug("Reposition: The window {windowBounds} is out of selected monitors {selectedMonitorList}", windowBounds, string.Join("; ", selectedMonitorList.Select(m => m.Bounds)));
      logger.For(nameof(GetRepositionOnAllMonitor)).Debug("Reposition: Move to {relativeLocation} of first selected monitor {monitor}.", relativeLocation, firstSelectedBounds);
      return (firstSelectedBounds, relativeLocation);
    }
    else
    {
      logger.For(nameof(GetRepositionOnAllMonitor)).Debug("Reposition: The window {windowBounds} is already in {ownerBounds}", windowBounds, ownerBounds);
      if (IsDocked)
      {
        Point dockedPosition = relativeLocation;
        dockedPosition.Y = Zero;
        logger.For(nameof(GetRepositionOnAllMonitor)).Debug("Reposition: Dock the window {windowBounds} to {dockedPosition}", windowBounds, dockedPosition);
        return (ownerBounds.Value, dockedPosition);
      }
    }

    return null;
  }

  /// <summary>
  /// A move is returned only when the bar is not fully inside ownerBounds. In that case the saved
  /// fractions are applied to those bounds.
  /// </summary>
  private (Rect TargetBounds, Point relativeLocation)? GetRepositionOnSingleMonitor(Rect ownerBounds)
  {
    var windowBounds = this.GetExtendedFrameBounds();
    if (!ownerBounds.Contains(windowBounds))
    {
      logger.For(nameof(GetRepositionOnSingleMonitor)).Debug("Reposition: The window {windowBounds} is out of {ownerBounds},", windowBounds, ownerBounds);
      logger.For(nameof(GetRepositionOnSingleMonitor)).Debug("Reposition: Move to {relativeLocation} of {ownerBounds}.", relativeLocation, ownerBounds);
      return (ownerBounds, relativeLocation);
    }
    else
    {
      logger.For(nameof(GetRepositionOnSingleMonitor)).Debug("Reposition: The window {windowBounds} is already in {ownerBounds}", windowBounds, ownerBounds);
    }

    return null;
  }

  private void RestrictInOwner()
  {
    if (!IsOwnerValid || !IsValid)
      return;

    var ownerBounds = OwnerBounds;
    var windowBounds = this.GetExtendedFrameBounds();
    if (ownerBounds.Contains(windowBounds))
      return;

    logger.For(nameof(RestrictInOwner)).Debug("RestrictInOwner: The window {windowBounds} is out of {ownerBounds}.", windowBounds, ownerBounds);

    Point location = windowBounds.Location;
    // Clamping shifts the bar and never resizes it. Right and bottom are checked before left and
    // top, so if the bar is larger than the bounds its left or top edge wins. Example: bounds
    // 0..1920, with X 1800 and width 300, give X=1620.
    if (windowBounds.Right > ownerBounds.Right) location.X = ownerBounds.Right - windowBounds.Width;
    if (location.X < ownerBounds.Left) location.X = ownerBounds.Left;
    if (windowBounds.Bottom > ownerBounds.Bottom) location.Y = ownerBounds.Bottom - windowBounds.Height;
    if (location.Y < ownerBounds.Top) location.Y = ownerBounds.Top;

    if (location != windowBounds.Location)
    {
      logger.For(nameof(RestrictInOwner)).Debug("RestrictInOwner: Move window from {windowBounds} to {location}.", windowBounds, location);
      this.MoveTo(location);
    }
  }

  private void RestrictInScreen()
  {
    if (!IsOwnerValid || !IsValid)
      return;

    var ownerBounds = OwnerBounds;
    var windowBounds = this.GetWindowRect();
    var topLeft = windowBounds.TopLeft;

    // The monitor is chosen in this order: the one under the top-left if it lies inside the owner
    // bounds, then the bar's own monitor, then the owner's monitor.
    var mi = topLeft.MonitorInfoFromPoint().Value;
    if (!ownerBounds.Contains(mi.rcMonitor.ToRect()))
    {
      logger.For(nameof(RestrictInScreen)).Debug("RestrictInScreen: The top-left of window {windowBounds} is out of owner window {ownerBounds}.", windowBounds, ownerBounds);
      mi = this.HWND().MonitorInfoFromWindow();

      if (!ownerBounds.Contains(mi.rcMonitor.ToRect()))
      {
        logger.For(nameof(RestrictInScreen)).Debug("RestrictInScreen: The window {windowBounds} is out of owner window {ownerBounds}.", windowBounds, ownerBounds);
        mi = Owner.HWND().MonitorInfoFromWindow();
      }
    }

    // Only the top-left point is clamped into the chosen monitor, not the full window size.
    Rect selectMonitor = mi.rcMonitor.ToRect();
    if (topLeft.X > selectMonitor.Right) topLeft.X = selectMonitor.Right;
    if (topLeft.X < selectMonitor.Left) topLeft.X = selectMonitor.Left;
    if (topLeft.Y > selectMonitor.Bottom) topLeft.Y = selectMonitor.Bottom;
    if (topLeft.Y < selectMonitor.Top) topLeft.Y = selectMonitor.Top;

    if (topLeft != windowBounds.Location)
    {
      logger.For(nameof(RestrictInScreen)).Debug("RestrictInScreen: Move window {windowBounds} to {topLeft}.", windowBounds, topLeft);
      this.MoveTo(topLeft);
    }
  }

  private bool DockToTop(bool force = false)
  {
    var windowBounds = this.GetWindowRect();
    const double tolerance = 6;
    var topLeft = windowBounds.TopLeft;

    var mi = topLeft.MonitorInfoFromPoint().Value;
    // The bar counts as docked when its top is within 6 logical units, converted to device units,
    // of the top of the monitor under its top-left. Force treats the distance as 0. Example: top
    // 1083 against monitor top 1080 at 150% scaling gives a tolerance of 9 and a distance of 3, so
    // the bar docks.
    if ((force ? 0 : Math.Abs(mi.rcMonitor.top - topLeft.Y)) <= this.LogicalToDeviceUnits(new Size(tolerance, tolerance)).Height)
    {
      topLeft.Y = mi.rcMonitor.top;
      if (topLeft != windowBounds.TopLeft)
      {
        logger.For(nameof(DockToTop)).Debug("DockToTop: Move the window {windowBounds} to {topLeft}.", windowBounds, topLeft);
        // The snap is queued on the dispatcher, so the method returns true before the window has
        // actually moved.
        SafeDispatcher.BeginInvoke(this, () => this.MoveTo(topLeft));
      }

      logger.For(nameof(DockToTop)).Debug("DockToTop: The window is docked to monitor {monitorRect}.", mi.rcMonitor.ToRect());
      return true;
    }
    else
    {
      return false;
    }
  }

  #region event handling
  private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
  {
    base.OnMouseLeftButtonDown(e);
    // DragMove starts the system move of the window from this left-button press.
    base.DragMove();
  }

  private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
  {
    base.OnMouseLeftButtonUp(e);

    // After a drag the order is: clamp into the owner, clamp into a monitor, re-check docking,
    // save the fractions, and give activation back to the owner.
    SafeDispatcher.BeginInvoke(this, () =>
    {
      RestrictInOwner();
      RestrictInScreen();
      UpdateDockingStatus();
      SaveRelativeLocation();
      Owner?.Activate();
    });
  }

  private void OnMouseOverChanged(object sender, MouseEventArgs e)
  {
    IsAutoHide = !IsMouseOver && !isCommandbarFlyoutOpen;
  }

  private void UpdateVisualState(bool useTransitions = true)
  {
    string state;
    // Not docked gives Floating. Docked and pinned gives Pinned. Docked and unpinned gives
    // Unpinned while auto-hiding, and Pinned while the mouse is over the bar or the flyout is
    // open.
    if (IsDocked)
    {
      if (IsPinned)
        state = StatePinned;
      else
        state = IsAutoHide ? StateUnpinned : StatePinned;
    }
    else
    {
      state = StateFloating;
    }
    VisualStateManager.GoToElementState(LayoutRoot, state, useTransitions);
  }
  #endregion

  private void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
  {
    // The value is always assigned and the event always raised, with no equality check. IsPinned
    // and IsAutoHide compare values themselves where a change matters.
    field = value;
    RaisePropertyChanged(propertyName);
  }

  private void RaisePropertyChanged([CallerMemberName] string propertyName = null)
  {
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
  }
}
}
