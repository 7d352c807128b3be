/*
 * Builds a name string from a document's profile fields, following a pattern read from the
 * NrlFileFormat registry value under the local machine. The pattern is split on underscores and
 * spaces; each token is either a numeric attribute ID or the form "A(B)" naming two IDs. Each ID
 * is turned into text by GetAttributeString, the parts are joined with underscores, and
 * underscores at the ends are trimmed. A missing or empty pattern gives an empty string.
 */
using System;
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Win32;
namespace Jaldenex.Worksite.Common
{
	public class iManExtUtil
	{
      /// <summary>
      /// Traced example: pattern "3_5(7)" gives text(3) + "_" + text(5) + "(" + text(7) + ")",
      /// where text(n) is GetAttributeString for ID n.
      /// </summary>
      public static string GetNrlFormat(IManDocument doc, bool m_bUseSystemDates = true)
      {
          string fnNRL = "";
          string strNrlFileFormat = GetNrlFileFormat();
          if (!string.IsNullOrEmpty(strNrlFileFormat))
          {
              string[] separator = { "_", " " };
              string[] strArray = strNrlFileFormat.Split(separator, StringSplitOptions.RemoveEmptyEntries);

              for (int i = 0; i < strArray.Length; i++)
              {
                  int ind1 = strArray[i].IndexOf('(');
                  // Plain numeric token; text that does not parse leaves nID at 0, so ID 0 is
                  // still looked up.
                  if (ind1 == -1)
                  {
                      string str = "";
                      int nID = 0;
                      // Every token after the first gets a leading underscore even when its text
                      // is empty, so empty values leave doubled underscores in the middle; only
                      // underscores at the ends are trimmed later.
                      if (i > 0)
                      {
                          Int32.TryParse(strArray[i], out nID);
                          imProfileAttributeID oID = (imProfileAttributeID)nID;
                          str = GetAttributeString(oID, doc, m_bUseSystemDates);
                          fnNRL = fnNRL + '_' + str;
                      }
                      else
                      {
                          Int32.TryParse(strArray[i], out nID);
                          imProfileAttributeID oID = (imProfileAttributeID)nID;
                          str = GetAttributeString(oID, doc, m_bUseSystemDates);
                          fnNRL += str;
                      }
                  }
                  else
                  {
                      int ind2 = strArray[i].IndexOf(')');
                      int nID = 0;
                      // The token is used only when ")" is its last character; for example "5(7"
                      // or "5(7)x" adds nothing to the result.
                      if ((ind2 != -1) && (ind2 + 1 == strArray[i].Length))
                      {
                          string str = strArray[i].Substring(0, ind1);
                          Int32.TryParse(str, out nID);
                          imProfileAttributeID oID = (imProfileAttributeID)nID;
                          if (i > 0)
                              fnNRL += '_';
                          fnNRL += GetAttributeString(oID, doc, m_bUseSystemDates);
                          fnNRL += "(";
                          // For token "5(7)": ind1 is 1 and the length is 4, so len is 3 and the
                          // substring starts at 2 with length 1, giving "7".
                          int len = strArray[i].Length - ind1;
                          string subStr = strArray[i].Substring(ind1 + 1, len - 2);
                          Int32.TryParse(subStr, out nID);
                          oID = (imProfileAttributeID)nID;
                          fnNRL += GetAttributeString(oID, doc, m_bUseSystemDates);
                          fnNRL += ")";
                      }
                  }
              }
              // Trims underscores at both ends, including ones that belong to attribute text
              // there.
              fnNRL = fnNRL.Trim(new char[] { '_' });
          }
          return fnNRL;
      }


    /// <summary>
    /// Maps one attribute ID to text. Users, document classes and most custom attributes give their
    /// Name, dates give the short date form, and other IDs give the raw value's ToString, or an
    /// empty string when it is null.
    /// </summary>
    private static string GetAttributeString(imProfileAttributeID prfID, IManDocument doc, bool m_bUseSystemDates)
    {
       string str = "";

       switch (prfID)
       {
          case imProfileAttributeID.imProfileAttributeID_DATABASE:
             IManDatabase database = doc.Database;
             str = database.Name;
             break;

          case imProfileAttributeID.imProfileAttributeID_AUTHOR:
          case imProfileAttributeID.imProfileAttributeID_OPERATOR:
          case imProfileAttributeID.imProfileAttributeID_PROFILER:
          case imProfileAttributeID.imProfileAttributeID_TYPIST:
             IManUser user = doc.GetAttributeByID(prfID) as IManUser;
             if (user != null)
                str = user.Name;
             break;

          case imProfileAttributeID.imProfileAttributeID_DOCCLASS:
          case imProfileAttributeID.imProfileAttributeID_DOCCLASSNUMBER:
             IManDocumentClass docClass = doc.GetAttributeByID(prfID) as IManDocumentClass;
             if(docClass != null)
                 str = docClass.Name;
             break;

          case imProfileAttributeID.imProfileAttributeID_DOCTYPE:
             IManDocumentType docType = doc.Type;
             if (docType != null)
                 str = docType.Name;
             break;

          case imProfileAttributeID.imProfileAttributeID_CREATIONDATE:
             // With m_bUseSystemDates false, the origination date is shown instead. Both branches
             // cast straight to DateTime, so a null attribute throws here.
             if (m_bUseSystemDates)
             {
                DateTime dateTime = (DateTime)doc.GetAttributeByID(prfID);
                str = dateTime.ToShortDateString();
             }
             else
             {
                DateTime dateTime = (DateTime)doc.GetAttributeByID(imProfileAttributeID.imProfileAttributeID_ORIGINATIONDATE);
                str = dateTime.ToShortDateString();
             }
             break;
          // Full date and time, formatted in the current culture.
          case imProfileAttributeID.imProfileAttributeID_CREATIONDATETIME:
             DateTime dateTimeA = (DateTime)doc.GetAttributeByID(prfID);
             str = dateTimeA.ToString();
             break;
          case imProfileAttributeID.imProfileAttributeID_LASTEDITDATE:
             if (m_bUseSystemDates)
             {
                DateTime dateTime = (DateTime)doc.GetAttributeByID(prfID);
                str = dateTime.ToShortDateString();
             }
             else
             {
                // With m_bUseSystemDates false, the server-side last-edit time is used, shown as a
                // short date only.
                DateTime dateTimeAA = (DateTime)doc.GetAttributeByID(imProfileAttributeID.imProfileAttributeID_LASTEDITDATETIME_SERVER);
                str = dateTimeAA.ToShortDateString();
             }
             break;

          case imProfileAttributeID.imProfileAttributeID_SUBTYPE:
             str = doc.SubType.ToString();
             break;

          case imProfileAttributeID.imProfileAttributeID_TYPENAME:
             str = doc.Extension;
             break;

          case imProfileAttributeID.imProfileAttributeID_CUSTOM1:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM2:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM3:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM4:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM5:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM6:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM7:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM8:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM9:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM10:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM11:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM12:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM29:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM30:
             IManCustomAttribute customAttribute = doc.GetAttributeByID(prfID) as IManCustomAttribute;
             if(customAttribute != null)
                str = customAttribute.Name;
             break;
             
          // These IDs take the raw value's text, the same as the default branch.
          case imProfileAttributeID.imProfileAttributeID_CUSTOM13:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM14:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM15:
          case imProfileAttributeID.imProfileAttributeID_CUSTOM16:
             Object m_obj = doc.GetAttributeByID(prfID);
             if (m_obj != null)
                 str = m_obj.ToString();
             break;
          default:
             Object m_object = doc.GetAttributeByID(prfID);
             if (m_object != null)
                 str = m_object.ToString();
             break;
       }
       return str;
    }

    /// <summary>
    /// Any failure, such as a missing key making sk1 null, is caught and gives an empty string; a
    /// missing value gives null, which GetNrlFormat also treats as no pattern.
    /// </summary>
    private static string GetNrlFileFormat()
    {
      string keyName = "Software\\Jaldenex\\WorkSite\\8.0\\Common\\Options";
      string valueName = "NrlFileFormat";
      string value = "";
      try
      {
        RegistryKey sk1 = Registry.LocalMachine.OpenSubKey(keyName);
        value = (string)sk1.GetValue(valueName);
        sk1.Close();

      }
      catch
      {
      }
      return value;
    }

  }
}
