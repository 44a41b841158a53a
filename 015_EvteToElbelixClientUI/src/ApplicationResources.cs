/*
 * Prepares the WPF application resources once, and gives read access and typed lookups over
 * Application.Current.Resources. The constructor merges the common style dictionary. Unless group
 * policy turns on the rich visual experience, it also turns off drop shadows and menu popup
 * animations. Lookup returns the stored value when it fits the requested type, and otherwise tries
 * a conversion.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using EvteTo.Elbelix.Client.Contracts;
using EvteTo.Elbelix.Client.Controls.Extensions;
using EvteTo.Elbelix.Client.Extensions;
using EvteTo.Elbelix.Client.Infra;

namespace EvteTo.Elbelix.Client.UI
{
   internal class ApplicationResources : IApplicationResources
   {
      private readonly IApplication app;
      private readonly ILogger logger;
      private bool initialized;

      public ApplicationResources(IApplication app)
      {
         this.app = app;
         this.logger = app.GetLogger<ApplicationResources>();

         this.InitializeResources();
      }

      private void InitializeResources()
      {
         // The flag means a repeated call cannot merge the common styles dictionary a second time.
         if (initialized)
         {
            return;
         }

         logger.For().Debug("Initializing application resources ...");

         this.initialized = true;

         var commonStyles = new ResourceDictionary();
         commonStyles.Source = new Uri(@"/Styles/Common.xaml", UriKind.Relative);
         Application.Current.Resources.MergedDictionaries.Add(commonStyles);

         // The pattern is true only for a boxed bool true, so both false and null disable the rich
         // visuals.
         if (app.Policies.EnableRichVisualExperience is not (bool b and true))
         {
            logger.For().Info("The rich client visual experience is disabled.");
            // These entries replace the system values for these keys in the application
            // dictionary.
            Application.Current.Resources[SystemParameters.DropShadowKey] = false;
            Application.Current.Resources[SystemParameters.MenuPopupAnimationKey] = PopupAnimation.None;
         }
      }

      public object this[object key] => Application.Current.Resources[key];

      /// <summary>
      /// A missing key gives default(T); a value that fits T is cast directly. When T implements
      /// IConvertible, Convert.ChangeType is tried: for example, a stored double 12.0 looked up as
      /// int gives 12, but an unparsable string throws. Any other mismatch gives default(T).
      /// </summary>
      public T Lookup<T>(object key)
      {
         var found = this[key];
         var targetType = typeof(T);

         if (found is null)
         {
            return default;
         }

         if (found.GetType() == targetType || targetType.IsAssignableFrom(found.GetType()))
         {
            return (T)found;
         }

         if (targetType.GetInterface("System.IConvertible") != null)
         {
            return (T)Convert.ChangeType(found, targetType);
         }

         return default;
      }
   }
}
