using GALVONIX.DesignerView.Plugin;

namespace GALVONIX.DesignerView.PluginForm
{
    /// <summary>
    /// base class for the handlers
    /// </summary>
    public abstract class BaseHandler : IBaseHandler
    {
        /// <summary>
        /// addition of the handler
        /// </summary>
        protected abstract void AddHandler();

        /// <summary>
        /// removal of the handler
        /// </summary>
        public abstract void RemoveHandler();

        /// <summary>
        /// used page
        /// </summary>
        protected DesignerPageBase _UsedPage;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Page">page, to which the handler is assigned to</param>
        public BaseHandler(DesignerPageBase Page)
        {
            // Must be set before AddHandler runs, because overrides attach to this page.
            _UsedPage = Page;

            // This is called from the base constructor, so an override runs before the derived
            // constructor body. It can rely on _UsedPage but not on fields that constructor sets.
            AddHandler();
        }

        /// <summary>
        /// returns a project portal of the specific type
        /// </summary>
        /// <typeparam name="T">portal type</typeparam>
        /// <returns>portal instance</returns>
        protected T GetProjectPortal<T>() where T : GALVONIX.Common.BusinessObjects.Interfaces.IPortal
        {
            return _UsedPage.Component.PrjData.PortalReg.GetPortal<T>();
        }

        /// <summary>
        /// returns a library portal of the specific type
        /// </summary>
        /// <typeparam name="T">portal type</typeparam>
        /// <returns>portal instance</returns>
        protected T GetLibraryPortal<T>() where T : GALVONIX.Common.BusinessObjects.Interfaces.IPortal
        {
            // Same lookup as GetProjectPortal, but against the library data instead of the project
            // data.
            return _UsedPage.Component.LibData.PortalReg.GetPortal<T>();
        }
    }
}
