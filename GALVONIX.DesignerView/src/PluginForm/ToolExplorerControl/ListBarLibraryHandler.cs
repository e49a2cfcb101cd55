/*
 * Copies project business objects into the library. Objects are looked up by ID, a mapping from
 * the LibraryManager's project data to its library data is built, and the copy is prepared with
 * the configured picture and tag references. A merge dialog is shown when the wrapper requires
 * one; the copy then runs, a result dialog lists mappings not imported, and the library views are
 * refreshed. The status line's progress bar advances one step at each stage.
 */
using GALVONIX.Library.LogicLayer;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Selection;
using GALVONIX.DesignerControler;
using GALVONIX.Designer.Common;
using GALVONIX.Library.UILogicLayer.Config;
using GALVONIX.Common.BusinessObjects.Portal;
using GALVONIX.Common.BusinessObjects.Base;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALVONIX.Library.UILogicLayer.Dialogs;
using GALVONIX.Common.BusinessObjects.Dialog;
using Res = GALVONIX.Ressources;

namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl
{
	class ListBarLibraryHandler
	{
		public ListBarLibraryHandler()
		{
		}

		/// <summary>
		/// Resolves each ID through the portal and casts to PropertyOwnerBase; with no IDs only
		/// step 1 of the progress runs and nothing is copied.
		/// </summary>
		public void SendItemsToLibrary(List<Guid> boIDs, PortalBase portal, IComponent component)
		{
			List<PropertyOwnerBase> bos = new List<PropertyOwnerBase>();
			for (int i = 0; i < boIDs.Count; i++)
			{
				PropertyOwnerBase bo = (PropertyOwnerBase)portal.GetIStateBase(boIDs[i]);
				bos.Add(bo);
			}
            component.StatusLineMgr.ProgressBar.Progress++; //step 1
			
			if (bos.Count > 0)
			{
				SendItemsToLibrary(bos, component);
			}
		}

		public void SendItemsToLibrary(List<PropertyOwnerBase> bos, IComponent component)
		{
			// Library settings are read for the current project's working directory and the
			// library manager's settings path.
			LibraryConfigData libConfig = LibraryConfigData.GetConfig(component.PrjData.WorkingDirectory.FullName, GALVONIX.Designer.Common.Library.LibraryManager.Instance.SettingsPath);
			component.StatusLineMgr.ProgressBar.Progress++; //step 2

			Cursor.Current = Cursors.WaitCursor;

			IProjectData sourceData = GALVONIX.Designer.Common.Library.LibraryManager.Instance.PrjData; //the actual PrjData 
			IProjectData targetData = GALVONIX.Designer.Common.Library.LibraryManager.Instance.LibData; //the libraryData

			component.StatusLineMgr.Message.SetMessage(Res.Texte.Library_Status_Init);
			component.StatusLineMgr.ProgressBar.Progress++; //step 3

			LibraryLogicLayer library = new LibraryLogicLayer();
			var mappingDescription = library.CreateMappingDescription(sourceData, targetData);		

			component.StatusLineMgr.Message.SetMessage(Res.Texte.Library_Status_Prepare);
			component.StatusLineMgr.ProgressBar.Progress++;//step 4

			// Must run after the mapping exists and before the dialog, whose list comes from the
			// prepared mappings.
			library.PrepareLibraryCopy(bos, mappingDescription, libConfig.AllPictureReferences, libConfig.AllTagReferences);
			component.StatusLineMgr.ProgressBar.Progress++; //step 5

			component.StatusLineMgr.ProgressBar.FinishProgress();
			component.StatusLineMgr.Message.SetMessage("");

			Cursor.Current = Cursors.Default;

			var mappings = mappingDescription.GetMappings();

			LibraryMergeDialogWrapper mergeDialogWrapper = new LibraryMergeDialogWrapper(false,mappings, mappingDescription.GetMappingsBOIDList(), libConfig);
			// When the dialog is needed, cancelling it skips the export entirely; otherwise the
			// export runs without asking.
			if(mergeDialogWrapper.NeedShowDialog)
			{
				var mergeDialog = mergeDialogWrapper as ISelectionDialog;
				mergeDialog.Init(targetData); 
				if(DialogResult.OK == mergeDialog.ShowDialog())
				{
					DoLibExport(library, mappingDescription, libConfig, mappings, component);
				}
			}
			else
			{
				DoLibExport(library, mappingDescription, libConfig, mappings, component);
			}
		}

		void DoLibExport(LibraryLogicLayer library, MappingDescription mappingDescription, LibraryConfigData libConfig, List<Mapping> allMappings, IComponent component)
		{
			// Restarts progress with one step per mapping plus two, then lets LibraryCopy advance
			// it through the status line manager.
			component.StatusLineMgr.ProgressBar.StartProgress(mappingDescription.GetMappings().Count + 2);
			component.StatusLineMgr.Message.SetMessage(Res.Texte.Library_Status_StartCopy);
			Cursor.Current = Cursors.WaitCursor;						
			library.LibraryCopy(component.StatusLineMgr, mappingDescription);
			
			LibraryImportExportInfo info = new LibraryImportExportInfo();
			// Shows all mappings alongside those that were not imported.
			info.ShowLibrarayDialog(libConfig, allMappings, mappingDescription.GetNotImportedMappings(), 1);
			
			// Refreshes the library views so the copied items appear.
			GALVONIX.DesignerControler.LibraryManager.Instance.UpdateAll();
		}
	}
}
