/*
 * Lets a list controller report which item category it shows.
 */
namespace ORUI
{
    public interface IORListController
    {
        ItemCategory GetControllerType();
    }
}
