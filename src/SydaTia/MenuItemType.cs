/*
 * Menu item depth: first level is 0, second level is 1.
 */
namespace SydaTia
{
    public enum MenuItemType
    {
        FirstLevel = 0,
        SecondLevel = 1
    }
}
