namespace EvteTo.Elbelix.Client.Contracts {

   /// <summary>
   /// Display settings of a desktop; Layout starts as MultiMonitor, while Monitors starts null
   /// until it is assigned.
   /// </summary>
   public class DesktopDisplay {
      /// <summary>
      /// Gets or sets <see cref="DesktopLayout"/> of the desktop.
      /// </summary>
      public DesktopLayout Layout { get; set; } = DesktopLayout.MultiMonitor;

      /// <summary>
      /// Gets or sets <see cref="DesktopSize"/> of the desktop.
      /// </summary>
      public DesktopSize Size { get; set; }

      /// <summary>
      /// Gets or sets the list of monitor indices to show the desktop on.
      /// </summary>
      public System.Collections.Generic.IList<int> Monitors { get; set; }
   }
}
