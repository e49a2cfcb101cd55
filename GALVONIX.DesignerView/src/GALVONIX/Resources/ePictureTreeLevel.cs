// Level of a picture node in the project tree; picks the texts of the node's commands.
namespace GALVONIX.Resources
{
    public enum ePictureTreeLevel
    {
        PICTURE,
        TEMPLATE,
        NAVIGATION
    }
}
