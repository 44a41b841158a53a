/*
 * Represents one entitlement folder on a server for display, with a name, an optional image and a
 * flag marking the entry that creates a new folder. Its entitlements are found by fetching all of
 * the server's entitlements and keeping those that report membership in the folder. Add rebuilds
 * the folder's full ID list with one more ID and saves it through the server, passing the folder
 * name twice.
 */
using Prism.Mvvm;
using System.Collections.Generic;
using System.Windows.Media;
using EvteTo.Elbelix.Client.Contracts;

namespace EvteTo.Elbelix.Client.UI.ViewModels
{
   public class EntitlementFolderItem : BindableBase
   {
      public EntitlementFolderItem(string folderName, IServer server)
      {
         this.folderName = folderName;
         this.server = server;
      }

      private IServer server;
      private string folderName;
      private bool isCreateNewFolderItem;
      public string Name
      {
         get => folderName;
      }

      public bool IsCreateNewFolderItem
      {
         get => isCreateNewFolderItem;
         set => SetProperty(ref isCreateNewFolderItem, value);
      }

      public Geometry Image { get; set; }

      public List<IEntitlement> GetEntitlements(string entitlementFolderName)
      {
         var entitlements = new List<IEntitlement>();

         // With no server, or when the server is in Ws1 mode, the returned list is empty.
         if(server != null && !server.IsWs1Mode)
         {
            IList<IEntitlement> allEntitlements = server.GetEntitlements();
            foreach(IEntitlement entitlement in allEntitlements)
            {
               if(entitlement.IsItemInEntitlementFolder(entitlementFolderName))
               {
                  entitlements.Add(entitlement);
               }
            }
         }

         return entitlements;
      }

      public bool Add(string entitlementId)
      {
         IList<IEntitlement> folderEntitlements = GetEntitlements(folderName);
         List<string> updatedFolderList = new List<string>();

         foreach(IEntitlement entitlement in folderEntitlements)
         {
            updatedFolderList.Add(entitlement.Id);
         }

         // after we found all the entitlement IDs inside the existing folder, we add the new one
         // into this folder and store the updated list
         updatedFolderList.Add(entitlementId);
         // For a folder holding IDs a and b, Add("c") sends [a, b, c]; an ID already present is
         // not checked for and is appended again.
         return server.UpdateEntitlementFolder(folderName, folderName, updatedFolderList);
      }

      public override string ToString()
      {
         return folderName;
      }
   }
}
