/*
 * Lists kinds of user folder with explicit values from zero to ten, so each member's number stays
 * fixed.
 */
namespace weldaVo.Utilities
{
    public enum KnownFolder
    {
        Contacts = 0,
        Desktop = 1,
        Documents = 2,
        Downloads = 3,
        Favorites = 4,
        Links = 5,
        Music = 6,
        Pictures = 7,
        SavedGames = 8,
        SavedSearches = 9,
        Videos = 10
    }
}
