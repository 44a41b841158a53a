/*
 * Mutable width and height pair with a shared 640x480 minimum and a "(width, height)" text form.
 */
using System.ComponentModel.DataAnnotations;



namespace EvteTo.Elbelix.Client.Contracts {
   public struct DesktopSize {
      public static DesktopSize Smallest { get; private set; }

      static DesktopSize() {
         // Runs once before the type is first used, and the private setter makes this the only
         // assignment.
         Smallest = new DesktopSize(640,480);
      }

      public DesktopSize(int width, int height) {
         this.Width = width;
         this.Height = height;
      }

      public int Width { get; set; }
      public int Height { get; set; }

      public override string ToString() {
         return $"({this.Width}, {this.Height})";
      }
   }
}
