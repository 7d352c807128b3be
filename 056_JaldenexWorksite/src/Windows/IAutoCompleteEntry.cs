/*
 * Contract for items exposing the strings an autocomplete lookup matches against.
 */
namespace Jaldenex.Worksite.Windows
{
    public interface IAutoCompleteEntry
    {
        string[] MatchStrings
        {
            get;
        }

    }
}
