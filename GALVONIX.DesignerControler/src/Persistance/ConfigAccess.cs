/*
 * Resolves typed portals through a portal register that Init sets and DeInit clears, so any portal
 * lookup must happen between those two calls. GetProjectConfiguration reads the project
 * configuration through ProjectConfigPortal. GetSmoothMode is static and does not use the register
 * at all.
 */
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.GraphicEngine;
using GALVONIX.ProjectData.BusinessObjects;
using GALVONIX.ProjectData.BusinessObjects.Portals;

namespace GALVONIX.DesignerControler.Persistance
{
    public class ConfigAccess
    {
        #region Members

        /// <summary>
        /// Null until Init runs and again after DeInit.
        /// </summary>
        private IPortalRegister _Register;

        #endregion Members

        #region C'Tor

        public ConfigAccess()
        {
        }

        #endregion C'Tor

        #region Initialization

        public void Init(IPortalRegister Register)
        {
            _Register = Register;
        }

        /// <summary>
        /// Clean ConfigAccess
        /// </summary>
        public void DeInit()
        {
            _Register = null;
        }

        #endregion Initialization

        #region Utilities

        private T GetPortal<T>()
            where T : IPortal
        {
            // Lookup is left entirely to the register; if called before Init or after DeInit,
            // _Register is null and this throws NullReferenceException.
            return _Register.GetPortal<T>();
        }

        #endregion Utilities

        #region GraphicViewer Interfaces

        /// <summary>
        /// Enable the smooth drawing mode
        /// </summary>
        /// <param name="proConf">project configuration</param>
        public static void GetSmoothMode(ProjectConfiguration proConf)
        {
            // Sets the flag on the process-wide DrawingState singleton, whatever configuration is
            // passed in, so it affects every later drawing.
            DrawingState.Instance.EnableSmoothMode = true;
        }

        /// <summary>
        /// Get the configuration
        /// </summary>
        /// <returns>Configuration</returns>
        private ProjectConfiguration GetProjectConfiguration()
        {
            return GetPortal<ProjectConfigPortal>().Get();
        }

        #endregion GraphicViewer Interfaces
    }
}
