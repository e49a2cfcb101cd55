/*
 * Contract for handler objects, exposing only RemoveHandler.
 */
namespace GALVONIX.DesignerView.PluginForm
{
	interface IBaseHandler
	{
        void RemoveHandler();
	}
}
