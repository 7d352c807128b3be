/*
 * Public enum that numbers document languages, with Language_UNKNOWN as 0 and the named languages
 * from 1 to 27. The values are set explicitly, so moving a member does not renumber it, and a
 * default or uninitialised LanguageID reads as Language_UNKNOWN.
 */
namespace Lorrono.API.Export
{
public enum LanguageID
{
  Language_UNKNOWN = 0,
  Language_TRADITIONAL_CHINESE = 1,
  Language_SIMPLIFIED_CHINESE = 2,
  Language_CZECH = 3,
  Language_DANISH = 4,
  Language_DUTCH = 5,
  Language_ENGLISH = 6,
  Language_FINNISH = 7,
  Language_FRENCH = 8,
  Language_GERMAN = 9,
  Language_GREEK = 10,
  Language_HUNGARIAN = 11,
  Language_ICELANDIC = 12,
  Language_ITALIAN = 13,
  Language_JAPANESE = 14,
  Language_KOREAN = 15,
  Language_NORWEGIAN = 16,
  Language_POLISH = 17,
  Language_PORTUGUESE = 18,
  Language_RUSSIAN = 19,
  Language_SLOVAK = 20,
  Language_SPANISH = 21,
  Language_SWEDISH = 22,
  Language_TURKISH = 23,
  Language_VIETNAMESE = 24,
  Language_THAI = 25,
  Language_ARABIC = 26,
  Language_HEBREW = 27
}
}
