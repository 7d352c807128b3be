/*
 * Maps records from the DmsCOM layer (applications, type maps, document types, profiles,
 * checkouts, folders, search items, folder name/value pairs) onto new rows of the local DORVIZO_*
 * tables, and turns those rows and sync items into readable text. Each converter creates one fresh
 * row and fills it from the source object. Most optional profile and folder values are copied only
 * when their text is non-empty, so absent values keep the row's defaults. Numbers and dates go
 * through DmsConnectionPool.dmsDoubleParse and dmsDateTimeParse, or through int.Parse. The Dump
 * methods print one row as "NAME = value, ..." text, and the DumpXxx methods fold every row that
 * DBManager.GetData returns for a named database into one string under a header line.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.DmsCOM;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;

namespace Com.Jaldenex.MobileMode.OffSite
{
    /// <summary>
    /// Contains only static extension methods, so callers write profile.ToDbDocmaster() or
    /// row.Dump() on the source object or row. Most converters return a new row object for the
    /// caller to store, and nothing here writes to the database.
    /// </summary>
    static class DmsComTranslation
    {
        #region DORVIZO_APPS

        /// <summary>
        /// Builds a DORVIZO_APPS row field by field. Only the two boolean flags are converted: dde
        /// and PrimaryApp become the one-character strings "Y" or "N". Every other value is
        /// assigned exactly as the application object returns it, with no test for empty text. An
        /// empty alias therefore becomes an empty T_ALIAS rather than the column default.
        /// </summary>
        [NotNull]
        internal static DORVIZO_APPS ToDb([NotNull] this NRApplication t)
        {
            return new DORVIZO_APPS
            {
                APPNAME = t.Description,
                DDE = t.dde ? "Y" : "N",
                DDEAPPNAME = t.ddeName,
                DDEOPEN = t.ddeOpen,
                DDEOPENREAD = t.ddeOpenRead,
                DDEPRINT1 = t.ddePrint1,
                DDEPRINT2 = t.ddePrint2,
                DDETOPIC = t.ddeTopic,
                ODMA = t.odma,
                PATH = t.Path,
                PRIMARYAPP = t.PrimaryApp ? "Y" : "N",
                T_ALIAS = t.Alias
            };
        }

        /// <summary>
        /// Reads every DORVIZO_APPS row that DBManager.GetData returns for the named database and
        /// folds them into one string. The seed is a StringBuilder that already holds the header
        /// line "DORVIZO_APPS:". Each row adds one line through the single-row Dump, and the result
        /// selector turns the builder into a string. Two rows give three lines. An empty table
        /// gives only the header line.
        /// </summary>
        [NotNull]
        internal static string DumpApps([NotNull] string strDatabaseName_)
        {
            return
                DBManager.GetData(strDatabaseName_, db => db.DORVIZO_APPS)
                    .Aggregate(new StringBuilder().AppendLine("DORVIZO_APPS:"), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        /// <summary>
        /// Renders one application row on a single line in a fixed field order, with labels
        /// matching the column names. A null string field appends nothing through
        /// StringBuilder.Append, so it shows as "PATH = " with nothing after the equals sign.
        /// </summary>
        [NotNull]
        internal static string Dump([NotNull] this DORVIZO_APPS x_)
        {
            return new StringBuilder()
                .Append("APPNAME = ").Append(x_.APPNAME)
                .Append(", DDE = ").Append(x_.DDE)
                .Append(", DDEAPPNAME = ").Append(x_.DDEAPPNAME)
                .Append(", DDEOPEN = ").Append(x_.DDEOPEN)
                .Append(", DDEOPENREAD = ").Append(x_.DDEOPENREAD)
                .Append(", DDEPRINT1 = ").Append(x_.DDEPRINT1)
                .Append(", DDEPRINT2 = ").Append(x_.DDEPRINT2)
                .Append(", DDETOPIC = ").Append(x_.DDETOPIC)
                .Append(", ODMA = ").Append(x_.ODMA)
                .Append(", PATH = ").Append(x_.PATH)
                .Append(", PRIMARYAPP = ").Append(x_.PRIMARYAPP)
                .Append(", T_ALIAS = ").Append(x_.T_ALIAS)
                .ToString();
        }

        #endregion

        #region DORVIZO_TYPEMAP

        /// <summary>
        /// Copies the four type-map values straight into a new DORVIZO_TYPEMAP row, with no
        /// conversion and no empty-string checks.
        /// </summary>
        [NotNull]
        internal static DORVIZO_TYPEMAP ToDb([NotNull] this NRTypeMap t)
        {
            return new DORVIZO_TYPEMAP
            {
                DESCRIPTION = t.Description,
                DETECT_TYPE = t.DetectType,
                DETECT_VALUE = t.DetectValue,
                TYPEALIAS = t.TypeAlias
            };
        }

        /// <summary>
        /// Follows the same Aggregate pattern as DumpApps: a header line "DORVIZO_TYPEMAP:"
        /// followed by one line per row from the named database.
        /// </summary>
        [NotNull]
        internal static string DumpTypeMap([NotNull] string strDatabaseName_)
        {
            return
                DBManager.GetData(strDatabaseName_, db => db.DORVIZO_TYPEMAP)
                    .Aggregate(new StringBuilder().AppendLine("DORVIZO_TYPEMAP:"), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        /// <summary>
        /// Prints the four type-map columns on one line, in the same order ToDb fills them.
        /// </summary>
        [NotNull]
        internal static string Dump([NotNull] this DORVIZO_TYPEMAP x_)
        {
            return new StringBuilder()
                .Append("DESCRIPTION = ").Append(x_.DESCRIPTION)
                .Append(", DETECT_TYPE = ").Append(x_.DETECT_TYPE)
                .Append(", DETECT_VALUE = ").Append(x_.DETECT_VALUE)
                .Append(", TYPEALIAS = ").Append(x_.TYPEALIAS)
                .ToString();
        }

        /// <summary>
        /// Unlike DumpTypeMap, this overload works on any sequence the caller already holds and
        /// seeds the builder with an empty line instead of a header. The result therefore always
        /// starts with a line break. An empty sequence yields just that line break. Inside the
        /// lambda, Dump(x) resolves to the single-row overload because x is a DORVIZO_TYPEMAP.
        /// </summary>
        [NotNull]
        internal static string Dump([NotNull] this IEnumerable<DORVIZO_TYPEMAP> typemaps_)
        {
            return
                typemaps_
                    .Aggregate(new StringBuilder().AppendLine(), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        #endregion

        #region DORVIZO_DOCTYPES

        /// <summary>
        /// Creates a DORVIZO_DOCTYPES row. AutoDetect and Indexable are turned into "Y" or "N", and
        /// the extensions, alias and description are assigned without an emptiness check.
        /// </summary>
        [NotNull]
        internal static DORVIZO_DOCTYPES ToDb([NotNull] this NRDocType2 d)
        {
            return new DORVIZO_DOCTYPES
            {
                APPEXTENSION = d.AppExtension,
                AUTODETECT = d.AutoDetect ? "Y" : "N",
                DMSEXTENSION = d.DmsExtension,
                INDEXABLE = d.Indexable ? "Y" : "N",
                T_ALIAS = d.Alias,
                TYPEDESCRIPT = d.Description
            };
        }

        /// <summary>
        /// Lists every DORVIZO_DOCTYPES row of the named database under the header
        /// "DORVIZO_DOCTYPES:", one line per row.
        /// </summary>
        [NotNull]
        internal static string DumpDocTypes([NotNull] string strDatabaseName_)
        {
            return
                DBManager.GetData(strDatabaseName_, db => db.DORVIZO_DOCTYPES)
                    .Aggregate(new StringBuilder().AppendLine("DORVIZO_DOCTYPES:"), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        /// <summary>
        /// Prints the six document-type columns on one line, in alphabetical column order.
        /// </summary>
        [NotNull]
        internal static string Dump([NotNull] this DORVIZO_DOCTYPES x_)
        {
            return new StringBuilder()
                .Append("APPEXTENSION = ").Append(x_.APPEXTENSION)
                .Append(", AUTODETECT = ").Append(x_.AUTODETECT)
                .Append(", DMSEXTENSION = ").Append(x_.DMSEXTENSION)
                .Append(", INDEXABLE = ").Append(x_.INDEXABLE)
                .Append(", T_ALIAS = ").Append(x_.T_ALIAS)
                .Append(", TYPEDESCRIPT = ").Append(x_.TYPEDESCRIPT)
                .ToString();
        }
        
        #endregion

        #region DORVIZO_QUICK_RETRIEVE

        /// <summary>
        /// Create a short version of a document: For example, when adding documents
        /// to quick retrieve lists.
        /// </summary>
        [NotNull]
        internal static DORVIZO_QUICK_RETRIEVE ToDbQuickRetrieve([NotNull] this NRProfileEx p, [NotNull] string strUserID_)
        {
            // Fills only the handful of columns a quick-retrieve entry needs. MODIFIED_OFFLINE and
            // TYPE are fixed. The user ID comes from the caller. DOCNUM, VERSION and ENTRYTIME are
            // taken from the profile only when their text is non-empty, so a profile without a
            // version leaves VERSION at the row's default instead of reaching int.Parse.
            DORVIZO_QUICK_RETRIEVE d = new DORVIZO_QUICK_RETRIEVE();

            d.MODIFIED_OFFLINE = "N";
            d.TYPE = 0; // 0 = internal DMS document

            // Upper-cases the caller's user ID before storing it, so "abc" and "ABC" produce the
            // same USERID value.
            d.USERID = strUserID_.ToUpper();

            // GetByID is called once for the length test and again for the value. The length test
            // keeps empty text out of dmsDoubleParse.
            if (p.GetByID(NRProfileExValue.DmsDocNumber).Length > 0)
            {
                d.DOCNUM = DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.DmsDocNumber));
            }
            if (p.GetByID(NRProfileExValue.DmsDocVersion).Length > 0)
            {
                // int.Parse accepts only integer text. A version such as "2" parses to 2, while
                // "2.0" would throw a FormatException.
                d.VERSION = int.Parse(p.GetByID(NRProfileExValue.DmsDocVersion));
            }
            if (p.GetByID(NRProfileExValue.AddToQuickRetrieveWhen).Length > 0)
            {
                // ENTRYTIME comes from the profile's AddToQuickRetrieveWhen value, not from the
                // document's own entry date that ToDbDocmaster uses for ENTRYWHEN.
                d.ENTRYTIME = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.AddToQuickRetrieveWhen));
            }

            return d;
        }

        /// <summary>
        /// Lists every DORVIZO_QUICK_RETRIEVE row of the named database under its table-name
        /// header, one line per row.
        /// </summary>
        [NotNull]
        internal static string DumpQuickRetrieve([NotNull] string strDatabaseName_)
        {
            return
                DBManager.GetData(strDatabaseName_, db => db.DORVIZO_QUICK_RETRIEVE)
                    .Aggregate(new StringBuilder().AppendLine("DORVIZO_QUICK_RETRIEVE:"), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        /// <summary>
        /// Prints the six columns ToDbQuickRetrieve fills, in the order DOCNUM, VERSION, ENTRYTIME,
        /// MODIFIED_OFFLINE, TYPE, USERID.
        /// </summary>
        [NotNull]
        internal static string Dump([NotNull] this DORVIZO_QUICK_RETRIEVE qr_)
        {
            return new StringBuilder()
                .Append("DOCNUM = ").Append(qr_.DOCNUM)
                .Append(", VERSION = ").Append(qr_.VERSION)
                .Append(", ENTRYTIME = ").Append(qr_.ENTRYTIME)
                .Append(", MODIFIED_OFFLINE = ").Append(qr_.MODIFIED_OFFLINE)
                .Append(", TYPE = ").Append(qr_.TYPE)
                .Append(", USERID = ").Append(qr_.USERID)
                .ToString();
        }
        
        #endregion

        #region DORVIZO_DOCMASTER

        /// <summary>
        /// Create a full version of a document: For example, when creating a
        /// document from an NRProfileEx table.
        /// </summary>
        [NotNull]
        internal static DORVIZO_DOCMASTER ToDbDocmaster([NotNull] this NRProfileEx p)
        {
            // Builds the full document-master row from a profile. Three flags are preset to "N".
            // Nearly every column is then copied only when the profile's text for it is non-empty.
            // Text columns are assigned as they are, dates go through dmsDateTimeParse and numbers
            // through dmsDoubleParse or int.Parse. The two required keys, DOCNUM and VERSION, are
            // parsed without a length test, so every profile passed in must carry a document
            // number and version. EFFECTIVE_SECURITY is settled near the end because later steps
            // overwrite earlier ones.
            DORVIZO_DOCMASTER d = new DORVIZO_DOCMASTER();

            // The three preset flags describe a row that was just taken from the server: not
            // changed offline, not external and not skipped during sync. IS_EXTERNAL can still be
            // replaced further down when the profile carries IsDocumentExternal.
            d.MODIFIED_OFFLINE = "N";
            d.IS_EXTERNAL = "N";
            d.IGNORE_DURING_SYNC = "N";

            //	ALIAS	nVarChar(31)	Checked
            if (p.GetByID(NRProfileExValue.Alias).Length > 0)
            {
                d.ALIAS = p.GetByID(NRProfileExValue.Alias);
            }
            //	ARCHIVED	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.Archived).Length > 0)
            {
                d.ARCHIVED = p.GetByID(NRProfileExValue.Archived);
            }
            //	AUTHOR	nVarChar(31)	Checked
            if (p.GetByID(NRProfileExValue.Author).Length > 0)
            {
                d.AUTHOR = p.GetByID(NRProfileExValue.Author);
            }

            //	C_ALIAS	nVarChar(31)	Checked
            if (p.GetByID(NRProfileExValue.ClassAlias).Length > 0)
            {
                // Class and subclass aliases are copied as plain text. Only their presence is
                // tested, and their length against the column size in the comments is not checked.
                d.C_ALIAS = p.GetByID(NRProfileExValue.ClassAlias);
            }
            //	SUBCLASS_ALIAS	nVarChar(255)	Checked
            if (p.GetByID(NRProfileExValue.SubclassAlias).Length > 0)
            {
                d.SUBCLASS_ALIAS = p.GetByID(NRProfileExValue.SubclassAlias);
            }

            //	C10ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField10Alias).Length > 0)
            {
                // The custom alias fields are handled in the alphabetical order of their column
                // names (C10 to C16, then C1, C29, C2, C30, C31, C3 to C9), not in numeric order.
                // Each one is an independent copy, so their order has no effect on the result.
                d.C10ALIAS = p.GetByID(NRProfileExValue.CustomField10Alias);
            }
            //	C11ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField11Alias).Length > 0)
            {
                d.C11ALIAS = p.GetByID(NRProfileExValue.CustomField11Alias);
            }
            //	C12ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField12Alias).Length > 0)
            {
                d.C12ALIAS = p.GetByID(NRProfileExValue.CustomField12Alias);
            }
            //	C13ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField13Alias).Length > 0)
            {
                d.C13ALIAS = p.GetByID(NRProfileExValue.CustomField13Alias);
            }
            //	C14ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField14Alias).Length > 0)
            {
                d.C14ALIAS = p.GetByID(NRProfileExValue.CustomField14Alias);
            }
            //	C15ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField15Alias).Length > 0)
            {
                d.C15ALIAS = p.GetByID(NRProfileExValue.CustomField15Alias);
            }
            //	C16ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField16Alias).Length > 0)
            {
                d.C16ALIAS = p.GetByID(NRProfileExValue.CustomField16Alias);
            }
            //	C1ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField1Alias).Length > 0)
            {
                d.C1ALIAS = p.GetByID(NRProfileExValue.CustomField1Alias);
            }
            //	C29ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField29Alias).Length > 0)
            {
                d.C29ALIAS = p.GetByID(NRProfileExValue.CustomField29Alias);
            }
            //	C2ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField2Alias).Length > 0)
            {
                d.C2ALIAS = p.GetByID(NRProfileExValue.CustomField2Alias);
            }
            //	C30ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField30Alias).Length > 0)
            {
                d.C30ALIAS = p.GetByID(NRProfileExValue.CustomField30Alias);
            }
            //	C31ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField31Alias).Length > 0)
            {
                d.C31ALIAS = p.GetByID(NRProfileExValue.CustomField31Alias);
            }
            //	C3ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField3Alias).Length > 0)
            {
                d.C3ALIAS = p.GetByID(NRProfileExValue.CustomField3Alias);
            }
            //	C4ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField4Alias).Length > 0)
            {
                d.C4ALIAS = p.GetByID(NRProfileExValue.CustomField4Alias);
            }
            //	C5ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField5Alias).Length > 0)
            {
                d.C5ALIAS = p.GetByID(NRProfileExValue.CustomField5Alias);
            }
            //	C6ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField6Alias).Length > 0)
            {
                d.C6ALIAS = p.GetByID(NRProfileExValue.CustomField6Alias);
            }
            //	C7ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField7Alias).Length > 0)
            {
                d.C7ALIAS = p.GetByID(NRProfileExValue.CustomField7Alias);
            }
            //	C8ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField8Alias).Length > 0)
            {
                d.C8ALIAS = p.GetByID(NRProfileExValue.CustomField8Alias);
            }
            //	C9ALIAS	nVarChar(50)	Checked
            if (p.GetByID(NRProfileExValue.CustomField9Alias).Length > 0)
            {
                d.C9ALIAS = p.GetByID(NRProfileExValue.CustomField9Alias);
            }

            //	CBOOL1	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.CustomField1Boolean).Length > 0)
            {
                // The custom boolean fields are stored as the profile's raw text, usually a single
                // character. They are not converted the way ToDb converts the bool flags of
                // applications and document types.
                d.CBOOL1 = p.GetByID(NRProfileExValue.CustomField1Boolean);
            }
            //	CBOOL2	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.CustomField2Boolean).Length > 0)
            {
                d.CBOOL2 = p.GetByID(NRProfileExValue.CustomField2Boolean);
            }
            //	CBOOL3	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.CustomField3Boolean).Length > 0)
            {
                d.CBOOL3 = p.GetByID(NRProfileExValue.CustomField3Boolean);
            }
            //	CBOOL4	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.CustomField4Boolean).Length > 0)
            {
                d.CBOOL4 = p.GetByID(NRProfileExValue.CustomField4Boolean);
            }

            //	CDATE1	Datetime	Checked
            if (p.GetByID(NRProfileExValue.CustomField1Date).Length > 0)
            {
                // Custom dates pass through dmsDateTimeParse only when present, so an empty date
                // leaves CDATE1 to CDATE4 at their defaults instead of reaching the parser.
                d.CDATE1 = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.CustomField1Date));
            }
            //	CDATE2	Datetime	Checked
            if (p.GetByID(NRProfileExValue.CustomField2Date).Length > 0)
            {
                d.CDATE2 = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.CustomField2Date));
            }
            //	CDATE3	Datetime	Checked
            if (p.GetByID(NRProfileExValue.CustomField3Date).Length > 0)
            {
                d.CDATE3 = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.CustomField3Date));
            }
            //	CDATE4	Datetime	Checked
            if (p.GetByID(NRProfileExValue.CustomField4Date).Length > 0)
            {
                d.CDATE4 = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.CustomField4Date));
            }

            //	CDBL1	Float	Checked
            if (p.GetByID(NRProfileExValue.CustomField1Double).Length > 0)
            {
                // Custom numeric fields use the same dmsDoubleParse helper as document numbers,
                // and only when the profile supplies text for them.
                d.CDBL1 = DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.CustomField1Double));
            }
            //	CDBL2	Float	Checked
            if (p.GetByID(NRProfileExValue.CustomField2Double).Length > 0)
            {
                d.CDBL2 = DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.CustomField2Double));
            }
            //	CDBL3	Float	Checked
            if (p.GetByID(NRProfileExValue.CustomField3Double).Length > 0)
            {
                d.CDBL3 = DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.CustomField3Double));
            }
            //	CDBL4	Float	Checked
            if (p.GetByID(NRProfileExValue.CustomField4Double).Length > 0)
            {
                d.CDBL4 = DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.CustomField4Double));
            }

            //	CHECKEDOUT	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.CheckedOut).Length > 0)
            {
                // CHECKEDOUT keeps the profile's text as it is. A separate checkout row is built
                // from the same profile by ToDbCheckout.
                d.CHECKEDOUT = p.GetByID(NRProfileExValue.CheckedOut);
            }

            //	COMMENTS	nVarChar(255)	Checked
            if (p.GetByID(NRProfileExValue.Comment).Length > 0)
            {
                d.COMMENTS = p.GetByID(NRProfileExValue.Comment);
            }

            //	DEFAULT_SECURITY	nVarChar(31)	Checked
            if (p.GetByID(NRProfileExValue.DefaultSecurity).Length > 0)
            {
                d.DEFAULT_SECURITY = p.GetByID(NRProfileExValue.DefaultSecurity);
            }
            //	DOCINUSE	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.DocumentInUse).Length > 0)
            {
                d.DOCINUSE = p.GetByID(NRProfileExValue.DocumentInUse);
            }

            //	DOCLOC	nVarChar(31)	Checked
            if (p.GetByID(NRProfileExValue.DocumentLocation).Length > 0)
            {
                d.DOCLOC = p.GetByID(NRProfileExValue.DocumentLocation);
            }

            //	DOCNAME	nVarChar(255)	Checked
            if (p.GetByID(NRProfileExValue.DocumentName).Length > 0)
            {
                // The document name is copied as given. Its declared nVarChar(255) size is not
                // enforced here.
                d.DOCNAME = p.GetByID(NRProfileExValue.DocumentName);
            }

            //	DOCNUM	float	Required
            d.DOCNUM = DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.DmsDocNumber));

            //	DOCSIZE	Float	Checked
            if (p.GetByID(NRProfileExValue.DocumentSize).Length > 0)
            {
                // DOCSIZE is parsed as a double, so a size given as text such as "10240" becomes
                // 10240.0.
                d.DOCSIZE = DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.DocumentSize));
            }

            //	EDITPROFILEWHEN	Datetime	Checked
            if (p.GetByID(NRProfileExValue.ProfileEditWhen).Length > 0)
            {
                // EDITPROFILEWHEN holds the profile-edit time. The same value is copied into
                // OFFSITE_EDITPROFILEWHEN a few steps later.
                d.EDITPROFILEWHEN = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.ProfileEditWhen));
            }

            //	EDITWHEN	Datetime	Checked
            if (p.GetByID(NRProfileExValue.EditWhen).Length > 0)
            {
                // EDITWHEN is not parsed from EditWhen alone. makeEditWhen receives both
                // DeclareWhen and EditWhen, and its result is parsed. Only EditWhen is tested for
                // being non-empty, so DeclareWhen may reach makeEditWhen as an empty string.
                d.EDITWHEN = DmsConnectionPool.dmsDateTimeParse(DmsConnectionPool.makeEditWhen(p.GetByID(NRProfileExValue.DeclareWhen), p.GetByID(NRProfileExValue.EditWhen)));
            }
            
            //	ENTRYWHEN	Datetime	Checked
            if (p.GetByID(NRProfileExValue.EntryWhen).Length > 0)
            {
                // ENTRYWHEN is taken directly from the profile's entry time. There is no
                // makeEditWhen step here, unlike EDITWHEN.
                d.ENTRYWHEN = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.EntryWhen));
            }

            // The OFFSITE_ copies are filled with exactly the same parsed values and the same
            // makeEditWhen combination as the three timestamps above. A freshly converted row
            // therefore starts with each pair equal, and ShortDump prints both sets side by side.
            if (p.GetByID(NRProfileExValue.ProfileEditWhen).Length > 0)
            {
                d.OFFSITE_EDITPROFILEWHEN = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.ProfileEditWhen));
            }
            if (p.GetByID(NRProfileExValue.EditWhen).Length > 0)
            {
                d.OFFSITE_EDITWHEN = DmsConnectionPool.dmsDateTimeParse(DmsConnectionPool.makeEditWhen(p.GetByID(NRProfileExValue.DeclareWhen), p.GetByID(NRProfileExValue.EditWhen)));
            }
            if (p.GetByID(NRProfileExValue.EntryWhen).Length > 0)
            {
                d.OFFSITE_ENTRYWHEN = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.EntryWhen));
            }

            //	EXTRNL_AS_NRML	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.DocumentExternalAsNormal).Length > 0)
            {
                // This and the following one-character flags are stored as the profile's text
                // without conversion, matching their nVarChar(1) columns.
                d.EXTRNL_AS_NRML = p.GetByID(NRProfileExValue.DocumentExternalAsNormal);
            }

            //	HAS_ATTACHMENT	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.HasEmailAttachments).Length > 0)
            {
                d.HAS_ATTACHMENT = p.GetByID(NRProfileExValue.HasEmailAttachments);
            }

            //	INDEXABLE	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.DocumentIndexable).Length > 0)
            {
                d.INDEXABLE = p.GetByID(NRProfileExValue.DocumentIndexable);
            }
            //	INUSEBY	nVarChar(31)	Checked
            if (p.GetByID(NRProfileExValue.InUseBy).Length > 0)
            {
                // INUSEBY is upper-cased before storing, in the same way the quick-retrieve
                // converter upper-cases USERID. This makes a user name comparable regardless of
                // the case the server returned.
                d.INUSEBY = p.GetByID(NRProfileExValue.InUseBy).ToUpper();
            }
            //	IS_EXTERNAL	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.IsDocumentExternal).Length > 0)
            {
                // This overwrites the "N" preset at the top of the method only when the profile
                // actually carries a value.
                d.IS_EXTERNAL = p.GetByID(NRProfileExValue.IsDocumentExternal);
            }

            //	ISRELATED	nVarChar(1)	Checked
            if (p.GetByID(NRProfileExValue.IsRelatedDocument).Length > 0)
            {
                d.ISRELATED = p.GetByID(NRProfileExValue.IsRelatedDocument);
            }
            //	LASTUSER	nVarChar(31)	Checked
            if (p.GetByID(NRProfileExValue.LastUser).Length > 0)
            {
                d.LASTUSER = p.GetByID(NRProfileExValue.LastUser);
            }

            //	MSG_ID	nVarChar(127)	Checked
            if (p.GetByID(NRProfileExValue.EmailId).Length > 0)
            {
                d.MSG_ID = p.GetByID(NRProfileExValue.EmailId);
            }

            //	OPERATOR	nVarChar(31)	Checked
            if (p.GetByID(NRProfileExValue.DocumentOperatorWhenOOD).Length > 0)
            {
                d.OPERATOR = p.GetByID(NRProfileExValue.DocumentOperatorWhenOOD);
            }
            //	RETAIN	int	Checked
            if (p.GetByID(NRProfileExValue.RetentionFlag).Length > 0)
            {
                // RETAIN goes through int.Parse, so the retention flag must be integer text when
                // present. Text such as "1.5" throws instead of being rounded.
                d.RETAIN = int.Parse(p.GetByID(NRProfileExValue.RetentionFlag));
            }

            //	T_ALIAS	nVarChar(31)	Checked
            if (p.GetByID(NRProfileExValue.TypeAlias).Length > 0)
            {
                d.T_ALIAS = p.GetByID(NRProfileExValue.TypeAlias);
            }
            //	TYPE	nVarChar(31)	Checked
            if (p.GetByID(NRProfileExValue.Type).Length > 0)
            {
                // TYPE is kept as text here, although the quick-retrieve row stores its TYPE as
                // the number 0.
                d.TYPE = p.GetByID(NRProfileExValue.Type);
            }

            //	VERSION	int	Required
            d.VERSION = int.Parse(p.GetByID(NRProfileExValue.DmsDocVersion));

            // With online profile edits, DOCINUSE actually contains the etdit effective security.
            // With offline profile edits we put the calculated effective security into EFFECTIVE_SECURITY.
            if (p.GetByID(NRProfileExValue.EffectiveSecuity).Length > 0)
            {
                // First assignment of EFFECTIVE_SECURITY. The two checks below run afterwards and
                // can replace it, so their order relative to this line matters.
                d.EFFECTIVE_SECURITY = p.GetByID(NRProfileExValue.EffectiveSecuity);
            }

            // When the document is indexable, checked case-insensitively through ToUpper,
            // EFFECTIVE_SECURITY becomes "1" whatever the profile supplied. For example,
            // EffectiveSecuity "2" and DocumentIndexable "y" leave "1" in the row.
            if (p.GetByID(NRProfileExValue.DocumentIndexable).Length > 0
                && p.GetByID(NRProfileExValue.DocumentIndexable).ToUpper() == "Y"
                )
            {
                d.EFFECTIVE_SECURITY = "1";
            }

            // An archived document gets the same override. Both checks set the same value, so a
            // document that is both indexable and archived also ends with "1".
            if (p.GetByID(NRProfileExValue.Archived).Length > 0
                && p.GetByID(NRProfileExValue.Archived).ToUpper() == "Y"
                )
            {
                d.EFFECTIVE_SECURITY = "1";
            }

            //	APP_EXTENSION	nVarChar(8)	Checked
            if (p.GetByID(NRProfileExValue.DocAppExtension).Length > 0)
            {
                // APP_EXTENSION and the two file timestamps below are filled last. They are also
                // the last fields that ShortDump and Dump print in their shared prefix.
                d.APP_EXTENSION = p.GetByID(NRProfileExValue.DocAppExtension);
            }

            //	FILEEDITWHEN	Datetime	Checked
            if (p.GetByID(NRProfileExValue.DocFileEditWhen).Length > 0)
            {
                // FILEEDITWHEN and FILEENTRYWHEN are parsed only when present. They have no
                // OFFSITE_ counterparts, unlike the profile timestamps.
                d.FILEEDITWHEN = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.DocFileEditWhen));
            }
            //	FILEENTRYWHEN	Datetime	Checked
            if (p.GetByID(NRProfileExValue.DocFileEntryWhen).Length > 0)
            {
                d.FILEENTRYWHEN = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.DocFileEntryWhen));
            }

            // Columns the profile never supplies, for example DECLAREWHEN and LOGNODEADDR, are
            // left at their defaults on the returned row.
            return d;
        }

        /// <summary>
        /// The header line comes from the sequence overload of Dump that this method calls, not
        /// from this method itself.
        /// </summary>
        [NotNull]
        internal static string DumpDocmaster([NotNull] string strDatabaseName_)
        {
            // The whole DORVIZO_DOCMASTER table is rendered with the full Dump of every row, which
            // can be long.
            return Dump(DBManager.GetData(strDatabaseName_, db => db.DORVIZO_DOCMASTER));
        }

        /// <summary>
        /// This sequence overload writes the "DORVIZO_DOCMASTER:" header itself. The type-map,
        /// project-item and project sequence overloads start with an empty line instead.
        /// </summary>
        [NotNull]
        internal static string Dump([NotNull] this IEnumerable<DORVIZO_DOCMASTER> dms_)
        {
            return
                dms_
                    .Aggregate(new StringBuilder().AppendLine("DORVIZO_DOCMASTER:"), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        /// <summary>
        /// Prints only the keys, flags, timestamps, EFFECTIVE_SECURITY and APP_EXTENSION. The
        /// labels and order match the first thirteen entries of the full Dump, so a short line is
        /// always a prefix of the full line for the same row, including the double space before
        /// FILEEDITWHEN and FILEENTRYWHEN.
        /// </summary>
        [NotNull]
        internal static string ShortDump([NotNull] this DORVIZO_DOCMASTER dm_)
        {
            return new StringBuilder()
                .Append("DOCNUM = ").Append(dm_.DOCNUM)
                .Append(", VERSION = ").Append(dm_.VERSION)
                .Append(", MODIFIED_OFFLINE = ").Append(dm_.MODIFIED_OFFLINE)
                .Append(", OFFSITE_EDITPROFILEWHEN = ").Append(dm_.OFFSITE_EDITPROFILEWHEN)
                .Append(", OFFSITE_EDITWHEN = ").Append(dm_.OFFSITE_EDITWHEN)
                .Append(", OFFSITE_ENTRYWHEN = ").Append(dm_.OFFSITE_ENTRYWHEN)
                .Append(", EDITPROFILEWHEN = ").Append(dm_.EDITPROFILEWHEN)
                .Append(", EDITWHEN = ").Append(dm_.EDITWHEN)
                .Append(", ENTRYWHEN = ").Append(dm_.ENTRYWHEN)
                .Append(",  FILEEDITWHEN = ").Append(dm_.FILEEDITWHEN)
                .Append(",  FILEENTRYWHEN = ").Append(dm_.FILEENTRYWHEN)
                .Append(", EFFECTIVE_SECURITY = ").Append(dm_.EFFECTIVE_SECURITY)
                .Append(", APP_EXTENSION = ").Append(dm_.APP_EXTENSION)
                .ToString();
        }

        /// <summary>
        /// Starts with the same thirteen fields as ShortDump and then appends all the profile
        /// columns. It also prints DECLAREWHEN and LOGNODEADDR, which ToDbDocmaster never fills, so
        /// for a freshly converted row they show their defaults. DOCNAME is printed just before
        /// DOCLOC.
        /// </summary>
        [NotNull]
        internal static string Dump([NotNull] this DORVIZO_DOCMASTER dm_)
        {
            return new StringBuilder()
                .Append("DOCNUM = ").Append(dm_.DOCNUM)
                .Append(", VERSION = ").Append(dm_.VERSION)
                .Append(", MODIFIED_OFFLINE = ").Append(dm_.MODIFIED_OFFLINE)
                .Append(", OFFSITE_EDITPROFILEWHEN = ").Append(dm_.OFFSITE_EDITPROFILEWHEN)
                .Append(", OFFSITE_EDITWHEN = ").Append(dm_.OFFSITE_EDITWHEN)
                .Append(", OFFSITE_ENTRYWHEN = ").Append(dm_.OFFSITE_ENTRYWHEN)
                .Append(", EDITPROFILEWHEN = ").Append(dm_.EDITPROFILEWHEN)
                .Append(", EDITWHEN = ").Append(dm_.EDITWHEN)
                .Append(", ENTRYWHEN = ").Append(dm_.ENTRYWHEN)
                .Append(",  FILEEDITWHEN = ").Append(dm_.FILEEDITWHEN)
                .Append(",  FILEENTRYWHEN = ").Append(dm_.FILEENTRYWHEN)
                .Append(", EFFECTIVE_SECURITY = ").Append(dm_.EFFECTIVE_SECURITY)
                .Append(", APP_EXTENSION = ").Append(dm_.APP_EXTENSION)

                //	ALIAS	nVarChar(31)	Checked
                .Append(", ALIAS = ").Append(dm_.ALIAS)
                //	ARCHIVED	nVarChar(1)	Checked
                .Append(", ARCHIVED = ").Append(dm_.ARCHIVED)
                //	AUTHOR	nVarChar(31)	Checked
                .Append(", AUTHOR = ").Append(dm_.AUTHOR)

                //	C_ALIAS	nVarChar(31)	Checked
                .Append(", C_ALIAS = ").Append(dm_.C_ALIAS)
                //	SUBCLASS_ALIAS	nVarChar(255)	Checked
                .Append(", SUBCLASS_ALIAS = ").Append(dm_.SUBCLASS_ALIAS)

                //	C10ALIAS	nVarChar(50)	Checked
                .Append(", C10ALIAS = ").Append(dm_.C10ALIAS)
                //	C11ALIAS	nVarChar(50)	Checked
                .Append(", C11ALIAS = ").Append(dm_.C11ALIAS)
                //	C12ALIAS	nVarChar(50)	Checked
                .Append(", C12ALIAS = ").Append(dm_.C12ALIAS)
                //	C13ALIAS	nVarChar(50)	Checked
                .Append(", C13ALIAS = ").Append(dm_.C13ALIAS)
                //	C14ALIAS	nVarChar(50)	Checked
                .Append(", C14ALIAS = ").Append(dm_.C14ALIAS)
                //	C15ALIAS	nVarChar(50)	Checked
                .Append(", C15ALIAS = ").Append(dm_.C15ALIAS)
                //	C16ALIAS	nVarChar(50)	Checked
                .Append(", C16ALIAS = ").Append(dm_.C16ALIAS)
                //	C1ALIAS	nVarChar(50)	Checked
                .Append(", C1ALIAS = ").Append(dm_.C1ALIAS)
                //	C29ALIAS	nVarChar(50)	Checked
                .Append(", C29ALIAS = ").Append(dm_.C29ALIAS)
                //	C2ALIAS	nVarChar(50)	Checked
                .Append(", C2ALIAS = ").Append(dm_.C2ALIAS)
                //	C30ALIAS	nVarChar(50)	Checked
                .Append(", C30ALIAS = ").Append(dm_.C30ALIAS)
                //	C31ALIAS	nVarChar(50)	Checked
                .Append(", C31ALIAS = ").Append(dm_.C31ALIAS)
                //	C3ALIAS	nVarChar(50)	Checked
                .Append(", C3ALIAS = ").Append(dm_.C3ALIAS)
                //	C4ALIAS	nVarChar(50)	Checked
                .Append(", C4ALIAS = ").Append(dm_.C4ALIAS)
                //	C5ALIAS	nVarChar(50)	Checked
                .Append(", C5ALIAS = ").Append(dm_.C5ALIAS)
                //	C6ALIAS	nVarChar(50)	Checked
                .Append(", C6ALIAS = ").Append(dm_.C6ALIAS)
                //	C7ALIAS	nVarChar(50)	Checked
                .Append(", C7ALIAS = ").Append(dm_.C7ALIAS)
                //	C8ALIAS	nVarChar(50)	Checked
                .Append(", C8ALIAS = ").Append(dm_.C8ALIAS)
                //	C9ALIAS	nVarChar(50)	Checked
                .Append(", C9ALIAS = ").Append(dm_.C9ALIAS)

                //	CBOOL1	nVarChar(1)	Checked
                .Append(", CBOOL1 = ").Append(dm_.CBOOL1)
                //	CBOOL2	nVarChar(1)	Checked
                .Append(", CBOOL2 = ").Append(dm_.CBOOL2)
                //	CBOOL3	nVarChar(1)	Checked
                .Append(", CBOOL3 = ").Append(dm_.CBOOL3)
                //	CBOOL4	nVarChar(1)	Checked
                .Append(", CBOOL4 = ").Append(dm_.CBOOL4)

                //	CDATE1	Datetime	Checked
                .Append(", CDATE1 = ").Append(dm_.CDATE1)
                //	CDATE2	Datetime	Checked
                .Append(", CDATE2 = ").Append(dm_.CDATE2)
                //	CDATE3	Datetime	Checked
                .Append(", CDATE3 = ").Append(dm_.CDATE3)
                //	CDATE4	Datetime	Checked
                .Append(", CDATE4 = ").Append(dm_.CDATE4)

                //	CDBL1	Float	Checked
                .Append(", CDBL1 = ").Append(dm_.CDBL1)
                //	CDBL2	Float	Checked
                .Append(", CDBL2 = ").Append(dm_.CDBL2)
                //	CDBL3	Float	Checked
                .Append(", CDBL3 = ").Append(dm_.CDBL3)
                //	CDBL4	Float	Checked
                .Append(", CDBL4 = ").Append(dm_.CDBL4)

                //	CHECKEDOUT	nVarChar(1)	Checked
                .Append(", CHECKEDOUT = ").Append(dm_.CHECKEDOUT)

                //	COMMENTS	nVarChar(255)	Checked
                .Append(", COMMENTS = ").Append(dm_.COMMENTS)

                //	DECLAREWHEN	Datetime	Checked
                .Append(", DECLAREWHEN = ").Append(dm_.DECLAREWHEN)

                //	DEFAULT_SECURITY	nVarChar(31)	Checked
                .Append(", DEFAULT_SECURITY = ").Append(dm_.DEFAULT_SECURITY)
                //	DOCINUSE	nVarChar(1)	Checked
                .Append(", DOCINUSE = ").Append(dm_.DOCINUSE)

                //	DOCLOC	nVarChar(31)	Checked
                .Append(", DOCNAME = ").Append(dm_.DOCNAME)
                .Append(", DOCLOC = ").Append(dm_.DOCLOC)

                //	DOCSIZE	Float	Checked
                .Append(", DOCSIZE = ").Append(dm_.DOCSIZE)

                //	EXTRNL_AS_NRML	nVarChar(1)	Checked
                .Append(", EXTRNL_AS_NRML = ").Append(dm_.EXTRNL_AS_NRML)
                //	HAS_ATTACHMENT	nVarChar(1)	Checked
                .Append(", HAS_ATTACHMENT = ").Append(dm_.HAS_ATTACHMENT)

                //	INDEXABLE	nVarChar(1)	Checked
                .Append(", INDEXABLE = ").Append(dm_.INDEXABLE)
                //	INUSEBY	nVarChar(31)	Checked
                .Append(", INUSEBY = ").Append(dm_.INUSEBY)
                //	IS_EXTERNAL	nVarChar(1)	Checked
                .Append(", IS_EXTERNAL = ").Append(dm_.IS_EXTERNAL)

                //	ISRELATED	nVarChar(1)	Checked
                .Append(", ISRELATED = ").Append(dm_.ISRELATED)
                //	LASTUSER	nVarChar(31)	Checked
                .Append(", LASTUSER = ").Append(dm_.LASTUSER)

                //	LOGNODEADDR	nVarChar(10)	Unchecked
                .Append(", LOGNODEADDR = ").Append(dm_.LOGNODEADDR)

                //	MSG_ID	nVarChar(127)	Checked
                .Append(", MSG_ID = ").Append(dm_.MSG_ID)

                //	OPERATOR	nVarChar(31)	Checked
                .Append(", OPERATOR = ").Append(dm_.OPERATOR)
                //	RETAIN	int	Checked
                .Append(", RETAIN = ").Append(dm_.RETAIN)

                //	T_ALIAS	nVarChar(31)	Checked
                .Append(", T_ALIAS = ").Append(dm_.T_ALIAS)
                //	TYPE	nVarChar(31)	Checked
                .Append(", TYPE = ").Append(dm_.TYPE)
                .ToString();
        }
        
        #endregion

        #region DORVIZO_CHECKOUT

        /// <summary>
        /// Create an DORVIZO_CHECKOUT db table entry from an NRProfileEx.
        /// </summary>
        /// <returns>null if not a checked out document</returns>
        [NotNull]
        internal static DORVIZO_CHECKOUT ToDbCheckout([NotNull] this NRProfileEx p)
        {
            // Returns null when the profile's CheckedOut text is empty. Any non-empty text,
            // whatever it says, produces a row. DOCNUM and VERSION are then parsed without a
            // length test. Directory and comment are assigned even when empty, so they become
            // empty strings rather than defaults. The checkout time fills both CHECKOUTWHEN and
            // its OFFSITE_ copy.
            if (p.GetByID(NRProfileExValue.CheckedOut).Length == 0)
            {
                return null;
            }

            DORVIZO_CHECKOUT d = new DORVIZO_CHECKOUT();

            // int.Parse throws on an empty or non-integer version. Only the CheckedOut test above
            // guards this method, so a checked-out profile must carry a numeric version.
            d.DOCNUM = DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.DmsDocNumber));
            d.VERSION = int.Parse(p.GetByID(NRProfileExValue.DmsDocVersion));

            d.CHECKOUT_DIR = p.GetByID(NRProfileExValue.CheckoutDirectory);

            d.COMMENTS = p.GetByID(NRProfileExValue.CheckoutComment);

            d.IGNORE_DURING_SYNC = "N";
            d.MODIFIED_OFFLINE = "N";

            // CHECKOUTWHEN and OFFSITE_CHECKOUTWHEN each run the same test and parse, so a new row
            // starts with both equal.
            if (p.GetByID(NRProfileExValue.CheckoutWhen).Length > 0)
            {
                d.CHECKOUTWHEN = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.CheckoutWhen));
            }

            if (p.GetByID(NRProfileExValue.CheckoutWhen).Length > 0)
            {
                d.OFFSITE_CHECKOUTWHEN = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.CheckoutWhen));
            }

            // DUEWHEN stays at its default when the profile has no due date.
            if (p.GetByID(NRProfileExValue.CheckoutDueWhen).Length > 0)
            {
                d.DUEWHEN = DmsConnectionPool.dmsDateTimeParse(p.GetByID(NRProfileExValue.CheckoutDueWhen));
            }

            return d;
        }

        [NotNull]
        internal static DORVIZO_CHECKOUT ToDb([NotNull] this NRCheckout2 x)
        {
            // An extension method can be called on a null reference, so passing no checkout object
            // returns null here instead of throwing on the member access below.
            if (x == null)
            {
                return null;
            }

            DORVIZO_CHECKOUT d = new DORVIZO_CHECKOUT();

            // DocNumber and Version arrive as strings and are parsed just as in ToDbCheckout. A
            // non-integer version makes int.Parse throw.
            d.DOCNUM = DmsConnectionPool.dmsDoubleParse(x.DocNumber);
            d.VERSION = int.Parse(x.Version);

            d.CHECKOUT_DIR = x.CheckoutPath;

            d.COMMENTS = x.Comments;

            d.IGNORE_DURING_SYNC = "N";
            d.MODIFIED_OFFLINE = "N";
            // LOCATION and PORTABLE come only from this checkout object. The profile-based
            // converter ToDbCheckout leaves them unset.
            d.LOCATION = x.Location;
            d.PORTABLE = x.Portable;

            // Both checkout timestamps come from the same CheckoutDate text. An empty date leaves
            // both at their defaults.
            if (x.CheckoutDate.Length > 0)
            {
                d.CHECKOUTWHEN = DmsConnectionPool.dmsDateTimeParse(x.CheckoutDate);
            }

            if (x.CheckoutDate.Length > 0)
            {
                d.OFFSITE_CHECKOUTWHEN = DmsConnectionPool.dmsDateTimeParse(x.CheckoutDate);
            }

            if (x.DueDate.Length > 0)
            {
                d.DUEWHEN = DmsConnectionPool.dmsDateTimeParse(x.DueDate);
            }

            return d;
        }

        [NotNull]
        internal static string DumpCheckout([NotNull] string strDatabaseName_)
        {
            // Lists every DORVIZO_CHECKOUT row of the named database under its table-name header,
            // one line per row.
            return
                DBManager.GetData(strDatabaseName_, db => db.DORVIZO_CHECKOUT)
                    .Aggregate(new StringBuilder().AppendLine("DORVIZO_CHECKOUT:"), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        [NotNull]
        internal static string Dump([NotNull] this DORVIZO_CHECKOUT checkout_)
        {
            // PORTABLE, OFFSITE_CHECKOUTWHEN, IGNORE_DURING_SYNC and MODIFIED_OFFLINE are set by
            // the converters but are not printed here.
            return new StringBuilder()
                .Append("DOCNUM = ").Append(checkout_.DOCNUM)
                .Append(", VERSION = ").Append(checkout_.VERSION)
                .Append(", CHECKOUT_DIR = ").Append(checkout_.CHECKOUT_DIR)
                .Append(", COMMENTS = ").Append(checkout_.COMMENTS)
                .Append(", LOCATION = ").Append(checkout_.LOCATION)
                .Append(", CHECKOUTWHEN = ").Append(checkout_.CHECKOUTWHEN)
                .Append(", DUEWHEN = ").Append(checkout_.DUEWHEN)
                .ToString();
        }
        
        #endregion

        #region PROJECT_ITEMS

        [NotNull]
        internal static DORVIZO_PROJECT_ITEMS ToDbProjectItems([NotNull] this NRProfileEx p)
        {
            // ITEM_ID is parsed from the document number without a length test, so this converter
            // expects a profile that names a document. The three sync flags are fixed to "N".
            // ITEMTYPE starts as an empty string, so a profile without an item type yields ""
            // rather than the column default.
            DORVIZO_PROJECT_ITEMS d = new DORVIZO_PROJECT_ITEMS();

            d.ITEM_ID = DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.DmsDocNumber));
            d.MODIFIED_OFFLINE = "N";
            d.IGNORE_DURING_SYNC = "N";
            d.DELETED_OFFLINE = "N";
            d.ITEMTYPE = "";

            if (p.GetByID(NRProfileExValue.DatabaseName).Length > 0)
            {
                // ITEM_DB is upper-cased, the same treatment REFERENCE_DATABASE gets in the folder
                // converter.
                d.ITEM_DB = p.GetByID(NRProfileExValue.DatabaseName).ToUpper();
            }
            if (p.GetByID(NRProfileExValue.ItemName).Length > 0)
            {
                d.ITEM_NAME = p.GetByID(NRProfileExValue.ItemName);
            }
            if (p.GetByID(NRProfileExValue.ParentSID).Length > 0)
            {
                // PARENT_SID and SID go through int.Parse, so these values must be integer text
                // when present.
                d.PARENT_SID = int.Parse(p.GetByID(NRProfileExValue.ParentSID));
            }
            if (p.GetByID(NRProfileExValue.ReferenceProfileID).Length > 0)
            {
                // PRJ_ID, which links the item to its project row, is taken from
                // ReferenceProfileID and parsed as a double like DORVIZO_PROJECTS.PRJ_ID.
                d.PRJ_ID = DmsConnectionPool.dmsDoubleParse(p.GetByID(NRProfileExValue.ReferenceProfileID));
            }

            if (p.GetByID(NRProfileExValue.ReferenceTypeAlias).Length > 0)
            {
                d.REFERENCE_TALIAS = p.GetByID(NRProfileExValue.ReferenceTypeAlias);
            }
            if (p.GetByID(NRProfileExValue.ReferenceType).Length > 0)
            {
                d.REFERENCE_TYPE = p.GetByID(NRProfileExValue.ReferenceType);
            }
            if (p.GetByID(NRProfileExValue.DocumentSID).Length > 0)
            {
                d.SID = int.Parse(p.GetByID(NRProfileExValue.DocumentSID));
            }
            if (p.GetByID(NRProfileExValue.DmsDocVersion).Length > 0)
            {
                d.VERSION = int.Parse(p.GetByID(NRProfileExValue.DmsDocVersion));
            }
            if (p.GetByID(NRProfileExValue.ItemType).Length > 0)
            {
                // Replaces the empty ITEMTYPE set at the top only when the profile has a value.
                d.ITEMTYPE = p.GetByID(NRProfileExValue.ItemType);
            }

            return d;
        }

        [NotNull]
        internal static string DumpProjectItems([NotNull] string strDatabaseName_)
        {
            // Lists every DORVIZO_PROJECT_ITEMS row of the named database under its table-name
            // header, one line per row.
            return
                DBManager.GetData(strDatabaseName_, db => db.DORVIZO_PROJECT_ITEMS)
                    .Aggregate(new StringBuilder().AppendLine("DORVIZO_PROJECT_ITEMS:"), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        [NotNull]
        internal static string Dump([NotNull] this DORVIZO_PROJECT_ITEMS pi_)
        {
            // Prints two fields per source line to keep the chain short. VERSION,
            // IGNORE_DURING_SYNC and DELETED_OFFLINE are not included.
            return new StringBuilder()
                .Append("ITEM_DB = ").Append(pi_.ITEM_DB).Append(", ITEM_ID = ").Append(pi_.ITEM_ID)
                .Append(", ITEM_NAME = ").Append(pi_.ITEM_NAME).Append(", ITEMTYPE = ").Append(pi_.ITEMTYPE)
                .Append(", PARENT_SID = ").Append(pi_.PARENT_SID).Append(", PRJ_ID = ").Append(pi_.PRJ_ID)
                .Append(", REFERENCE_TALIAS = ").Append(pi_.REFERENCE_TALIAS).Append(", REFERENCE_TYPE = ").Append(pi_.REFERENCE_TYPE)
                .Append(", SID = ").Append(pi_.SID).Append(", MODIFIED_OFFLINE = ").Append(pi_.MODIFIED_OFFLINE)
                .ToString();
        }

        [NotNull]
        internal static string Dump([NotNull] this IEnumerable<DORVIZO_PROJECT_ITEMS> projectitems_)
        {
            // Starts with an empty line instead of a header, like the other sequence overloads
            // that take rows from the caller.
            return
                projectitems_
                    .Aggregate(new StringBuilder().AppendLine(), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        #endregion

        #region DORVIZO_PROJECTS

        /// <summary>
        /// Create a DORVIZO_PROJECTS db table entry from an NRFolderEx.
        /// </summary>
        [NotNull]
        internal static DORVIZO_PROJECTS ToDb([NotNull] this NRFolderEx f)
        {
            // Delegates to the two-argument overload with the selection state "UNMARKED". Both
            // overloads therefore produce identical rows apart from SELECTION_STATE.
            return f.ToDb("UNMARKED");
        }

        /// <summary>
        /// Create a DORVIZO_PROJECTS db table entry from an NRFolderEx with specified selection state.
        /// </summary>
        [NotNull]
        internal static DORVIZO_PROJECTS ToDb([NotNull] this NRFolderEx f, string selectionstate)
        {
            // Fills a DORVIZO_PROJECTS row from a folder, copying or parsing each value only when
            // its text is non-empty. PRJ_PID is preset to 0, so a folder with no ParentID is
            // stored with parent 0 rather than an unset value. The selection state is stored as
            // passed, with no check, so a null argument gives a null SELECTION_STATE.
            DORVIZO_PROJECTS d = new DORVIZO_PROJECTS();

            d.MODIFIED_OFFLINE = "N";
            d.PRJ_PID = 0;
            d.IGNORE_DURING_SYNC = "N";
            d.SELECTION_STATE = selectionstate;

            //	PRJ_ID	float	Required
            if (f.GetByID(NRFolderExValue.ProfileID).Length > 0)
            {
                // Although its column comment says Required, PRJ_ID is guarded like the optional
                // fields, so a folder without a ProfileID keeps the default ID.
                d.PRJ_ID = DmsConnectionPool.dmsDoubleParse(f.GetByID(NRFolderExValue.ProfileID));
            }
            //	PRJ_PID	float	Checked
            if (f.GetByID(NRFolderExValue.ParentID).Length > 0)
            {
                d.PRJ_PID = DmsConnectionPool.dmsDoubleParse(f.GetByID(NRFolderExValue.ParentID));
            }
            //	DEFAULT_SECURITY	nVarChar(31)	Checked
            if (f.GetByID(NRFolderExValue.DefaultSecurity).Length > 0)
            {
                d.DEFAULT_SECURITY = f.GetByID(NRFolderExValue.DefaultSecurity);
            }
            //	IS_SECURED	nVarChar(1)	Checked
            if (f.GetByID(NRFolderExValue.IsSecured).Length > 0)
            {
                d.IS_SECURED = f.GetByID(NRFolderExValue.IsSecured);
            }
            //	PRJ_NAME	nVarChar(255)	Checked
            if (f.GetByID(NRFolderExValue.Name).Length > 0)
            {
                d.PRJ_NAME = f.GetByID(NRFolderExValue.Name);
            }
            //	PRJ_OWNER	nVarChar(31)	Checked
            if (f.GetByID(NRFolderExValue.Owner).Length > 0)
            {
                // The owner is upper-cased, in the same way INUSEBY and USERID are elsewhere in
                // this class.
                d.PRJ_OWNER = f.GetByID(NRFolderExValue.Owner).ToUpper();
            }
            //	PRJ_DESCRIPT	nVarChar(255)	Checked
            if (f.GetByID(NRFolderExValue.Description).Length > 0)
            {
                d.PRJ_DESCRIPT = f.GetByID(NRFolderExValue.Description);
            }
            //	PRJ_LOCATION	nVarChar(512)	Checked
            if (f.GetByID(NRFolderExValue.LocationString).Length > 0)
            {
                d.PRJ_LOCATION = f.GetByID(NRFolderExValue.LocationString);
            }
            //	TYPE	float	Checked
            if (f.GetByID(NRFolderExValue.Type).Length > 0)
            {
                // TYPE, VERSION, the visit values, TREE_ID, LAYOUT_ORDER, REFERENCE_TYPE and
                // DOC_SAVED_SEARCH all go through int.Parse. Folder text for them must therefore
                // be integer text such as "3", not "3.0".
                d.TYPE = int.Parse(f.GetByID(NRFolderExValue.Type));
            }
            //	SUBTYPE	nVarChar(31)	Checked
            if (f.GetByID(NRFolderExValue.Subtype).Length > 0)
            {
                d.SUBTYPE = f.GetByID(NRFolderExValue.Subtype);
            }
            //	INHERITS_SECURITY	nVarChar(1)	Checked
            if (f.GetByID(NRFolderExValue.InheritsSecurity).Length > 0)
            {
                d.INHERITS_SECURITY = f.GetByID(NRFolderExValue.InheritsSecurity);
            }
            //	DOCNUM	float	Checked
            if (f.GetByID(NRFolderExValue.DocumentNumber).Length > 0)
            {
                d.DOCNUM = DmsConnectionPool.dmsDoubleParse(f.GetByID(NRFolderExValue.DocumentNumber));
            }
            //	VERSION	float	Checked
            if (f.GetByID(NRFolderExValue.VersionNumber).Length > 0)
            {
                d.VERSION = int.Parse(f.GetByID(NRFolderExValue.VersionNumber));
            }
            //	CUSTOM1	nVarChar(50)	Checked
            if (f.GetByID(NRFolderExValue.Custom1).Length > 0)
            {
                d.CUSTOM1 = f.GetByID(NRFolderExValue.Custom1);
            }
            //	CUSTOM2	nVarChar(50)	Checked
            if (f.GetByID(NRFolderExValue.Custom2).Length > 0)
            {
                d.CUSTOM2 = f.GetByID(NRFolderExValue.Custom2);
            }
            //	CUSTOM3	nVarChar(50)	Checked
            if (f.GetByID(NRFolderExValue.Custom3).Length > 0)
            {
                d.CUSTOM3 = f.GetByID(NRFolderExValue.Custom3);
            }
            //	LEFT_VISIT	float	Checked
            if (f.GetByID(NRFolderExValue.LeftVisitValue).Length > 0)
            {
                // LEFT_VISIT and RIGHT_VISIT are stored as separate integers from the folder. No
                // relation between the two is checked here.
                d.LEFT_VISIT = int.Parse(f.GetByID(NRFolderExValue.LeftVisitValue));
            }
            //	RIGHT_VISIT	float	Checked
            if (f.GetByID(NRFolderExValue.RightVisitValue).Length > 0)
            {
                d.RIGHT_VISIT = int.Parse(f.GetByID(NRFolderExValue.RightVisitValue));
            }
            //	TREE_ID	float	Checked
            if (f.GetByID(NRFolderExValue.TreeID).Length > 0)
            {
                d.TREE_ID = int.Parse(f.GetByID(NRFolderExValue.TreeID));
            }
            //	EMAIL	nVarChar(256)	Checked
            if (f.GetByID(NRFolderExValue.Email).Length > 0)
            {
                d.EMAIL = f.GetByID(NRFolderExValue.Email);
            }
            //	LAYOUT_NAME	nVarChar(31)	Checked
            if (f.GetByID(NRFolderExValue.FolderLayoutName).Length > 0)
            {
                d.LAYOUT_NAME = f.GetByID(NRFolderExValue.FolderLayoutName);
            }
            //	LAYOUT_ORDER	float	Checked
            if (f.GetByID(NRFolderExValue.FolderLayoutOrder).Length > 0)
            {
                d.LAYOUT_ORDER = int.Parse(f.GetByID(NRFolderExValue.FolderLayoutOrder));
            }
            //	LAYOUT_VIEW	nVarChar(31)	Checked
            if (f.GetByID(NRFolderExValue.FolderLayoutView).Length > 0)
            {
                d.LAYOUT_VIEW = f.GetByID(NRFolderExValue.FolderLayoutView);
            }
            //	REFERENCE_DATABASE	nVarChar(31)	Checked
            if (f.GetByID(NRFolderExValue.ReferenceDatabaseName).Length > 0)
            {
                // REFERENCE_DATABASE is upper-cased, so it matches the upper-cased ITEM_DB written
                // by ToDbProjectItems.
                d.REFERENCE_DATABASE = f.GetByID(NRFolderExValue.ReferenceDatabaseName).ToUpper();
            }
            //	REFERENCE_PRJ_ID	float	Checked
            if (f.GetByID(NRFolderExValue.ReferenceProfileID).Length > 0)
            {
                d.REFERENCE_PRJ_ID = DmsConnectionPool.dmsDoubleParse(f.GetByID(NRFolderExValue.ReferenceProfileID));
            }
            //	REFERENCE_TYPE	float	Checked
            if (f.GetByID(NRFolderExValue.ReferenceType).Length > 0)
            {
                d.REFERENCE_TYPE = int.Parse(f.GetByID(NRFolderExValue.ReferenceType));
            }
            //	REFERENCE_SUBTYPE	nVarChar(31)	Checked
            if (f.GetByID(NRFolderExValue.ReferenceSubtype).Length > 0)
            {
                d.REFERENCE_SUBTYPE = f.GetByID(NRFolderExValue.ReferenceSubtype);
            }
            //	IS_EXTERNAL	nVarChar(1)	Checked
            if (f.GetByID(NRFolderExValue.IsExternal).Length > 0)
            {
                d.IS_EXTERNAL = f.GetByID(NRFolderExValue.IsExternal);
            }
            //	EXTRNL_AS_NRML	nVarChar(1)	Checked
            if (f.GetByID(NRFolderExValue.TreatExternalAsNormal).Length > 0)
            {
                d.EXTRNL_AS_NRML = f.GetByID(NRFolderExValue.TreatExternalAsNormal);
            }
            //	IS_DOC_SVD_SRCH	nVarChar(1)	Checked
            if (f.GetByID(NRFolderExValue.IsDocumentSavedSearch).Length > 0)
            {
                d.IS_DOC_SVD_SRCH = f.GetByID(NRFolderExValue.IsDocumentSavedSearch);
            }
            //	IS_PRJ_SVD_SRCH	nVarChar(1)	Checked
            if (f.GetByID(NRFolderExValue.IsProjectSavedSearch).Length > 0)
            {
                d.IS_PRJ_SVD_SRCH = f.GetByID(NRFolderExValue.IsProjectSavedSearch);
            }
            //	IS_HIDDEN	nVarChar(1)	Checked
            if (f.GetByID(NRFolderExValue.IsHidden).Length > 0)
            {
                d.IS_HIDDEN = f.GetByID(NRFolderExValue.IsHidden);
            }
            //	EDITWHEN	Datetime	Checked
            if (f.GetByID(NRFolderExValue.FolderEditWhen).Length > 0)
            {
                // EDITWHEN and OFFSITE_EDITWHEN are parsed from the same FolderEditWhen text, so a
                // new row starts with both equal.
                d.EDITWHEN = DmsConnectionPool.dmsDateTimeParse(f.GetByID(NRFolderExValue.FolderEditWhen));
            }
            //	OFFSITE_EDITWHEN	Datetime	Checked
            if (f.GetByID(NRFolderExValue.FolderEditWhen).Length > 0)
            {
                d.OFFSITE_EDITWHEN = DmsConnectionPool.dmsDateTimeParse(f.GetByID(NRFolderExValue.FolderEditWhen));
            }
            //	EFFECTIVE_SECURITY	nVarChar(5)	Checked
            if (f.GetByID(NRFolderExValue.EffectiveSecurityString).Length > 0)
            {
                // EFFECTIVE_SECURITY is taken from the folder first, but the saved-search step
                // below runs later and can overwrite it.
                d.EFFECTIVE_SECURITY = f.GetByID(NRFolderExValue.EffectiveSecurityString);
            }
            //	DOC_SAVED_SEARCH	float	Checked
            if (f.GetByID(NRFolderExValue.DocSaveSearchVersion).Length > 0)
            {
                // A folder with a saved-search version gets that number and an EFFECTIVE_SECURITY
                // of "1", replacing any value set just above. For example, EffectiveSecurityString
                // "5" together with DocSaveSearchVersion "2" ends with DOC_SAVED_SEARCH 2 and
                // EFFECTIVE_SECURITY "1".
                d.DOC_SAVED_SEARCH = int.Parse(f.GetByID(NRFolderExValue.DocSaveSearchVersion));
                d.EFFECTIVE_SECURITY = "1";
            }

            return d;
        }

        [NotNull]
        internal static string Dump([NotNull] this IEnumerable<DORVIZO_PROJECTS> projects_)
        {
            // Works on a sequence the caller holds and starts with an empty line instead of a
            // table header.
            return
                projects_
                    .Aggregate(new StringBuilder().AppendLine(), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        [NotNull]
        internal static string Dump([NotNull] this DORVIZO_PROJECTS proj_)
        {
            // Prints every column the converter fills, plus SELECTION_STATE and MODIFIED_OFFLINE,
            // but not OFFSITE_EDITWHEN, EFFECTIVE_SECURITY or IGNORE_DURING_SYNC.
            return new StringBuilder()
                .Append("PRJ_ID = ").Append(proj_.PRJ_ID)
                .Append(", PRJ_PID = ").Append(proj_.PRJ_PID)
                .Append(", DEFAULT_SECURITY = ").Append(proj_.DEFAULT_SECURITY)
                .Append(", IS_SECURED = ").Append(proj_.IS_SECURED)
                .Append(", PRJ_NAME = ").Append(proj_.PRJ_NAME)
                .Append(", PRJ_OWNER = ").Append(proj_.PRJ_OWNER)
                .Append(", PRJ_DESCRIPT = ").Append(proj_.PRJ_DESCRIPT)
                .Append(", PRJ_LOCATION = ").Append(proj_.PRJ_LOCATION)
                .Append(", TYPE = ").Append(proj_.TYPE)
                .Append(", SUBTYPE = ").Append(proj_.SUBTYPE)
                .Append(", INHERITS_SECURITY = ").Append(proj_.INHERITS_SECURITY)
                .Append(", DOCNUM = ").Append(proj_.DOCNUM)
                .Append(", VERSION = ").Append(proj_.VERSION)
                .Append(", CUSTOM1 = ").Append(proj_.CUSTOM1)
                .Append(", CUSTOM2 = ").Append(proj_.CUSTOM2)
                .Append(", CUSTOM3 = ").Append(proj_.CUSTOM3)
                .Append(", LEFT_VISIT = ").Append(proj_.LEFT_VISIT)
                .Append(", RIGHT_VISIT = ").Append(proj_.RIGHT_VISIT)
                .Append(", TREE_ID = ").Append(proj_.TREE_ID)
                .Append(", EMAIL = ").Append(proj_.EMAIL)
                .Append(", DOC_SAVED_SEARCH = ").Append(proj_.DOC_SAVED_SEARCH)
                .Append(", LAYOUT_NAME = ").Append(proj_.LAYOUT_NAME)
                .Append(", LAYOUT_ORDER = ").Append(proj_.LAYOUT_ORDER)
                .Append(", LAYOUT_VIEW = ").Append(proj_.LAYOUT_VIEW)
                .Append(", REFERENCE_DATABASE = ").Append(proj_.REFERENCE_DATABASE)
                .Append(", REFERENCE_PRJ_ID = ").Append(proj_.REFERENCE_PRJ_ID)
                .Append(", REFERENCE_TYPE = ").Append(proj_.REFERENCE_TYPE)
                .Append(", REFERENCE_SUBTYPE = ").Append(proj_.REFERENCE_SUBTYPE)
                .Append(", IS_EXTERNAL = ").Append(proj_.IS_EXTERNAL)
                .Append(", EXTRNL_AS_NRML = ").Append(proj_.EXTRNL_AS_NRML)
                .Append(", IS_DOC_SVD_SRCH = ").Append(proj_.IS_DOC_SVD_SRCH)
                .Append(", IS_PRJ_SVD_SRCH = ").Append(proj_.IS_PRJ_SVD_SRCH)
                .Append(", IS_HIDDEN = ").Append(proj_.IS_HIDDEN)
                .Append(", EDITWHEN = ").Append(proj_.EDITWHEN)
                .Append(", SELECTION_STATE = ").Append(proj_.SELECTION_STATE)
                .Append(", MODIFIED_OFFLINE = ").Append(proj_.MODIFIED_OFFLINE)
                .ToString();
        }

        #endregion

        #region SEARCH_PROFILE_DATA

        [NotNull]
        internal static DORVIZO_SEARH_PROFILE_DATA ToDb([NotNull] this NRSearchItem i, int sid)
        {
            // The profile ID comes from the caller, ITEM_ORDER is always 0, and ITEMNUM is the
            // search item's ID after an explicit cast to int.
            var d = new DORVIZO_SEARH_PROFILE_DATA();
            d.DATA = i.data;
            d.ITEM_ORDER = 0;
            d.ITEMNUM = (int)(i.ID);
            d.SID = sid;
            return d;
        }

        [NotNull]
        internal static string DumpSearchItems([NotNull] string strDatabaseName_)
        {
            // Lists every DORVIZO_SEARH_PROFILE_DATA row of the named database under a header
            // spelled exactly like the table name.
            return DBManager
                .GetData(strDatabaseName_, db => db.DORVIZO_SEARH_PROFILE_DATA)
                .Aggregate(new StringBuilder().AppendLine("DORVIZO_SEARH_PROFILE_DATA:"), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        [NotNull]
        internal static string Dump([NotNull] this DORVIZO_SEARH_PROFILE_DATA x_)
        {
            // Prints the four search-data columns in the order DATA, ITEM_ORDER, ITEMNUM, SID.
            return new StringBuilder()
                .Append("DATA = ").Append(x_.DATA)
                .Append(", ITEM_ORDER = ").Append(x_.ITEM_ORDER)
                .Append(", ITEMNUM = ").Append(x_.ITEMNUM)
                .Append(", SID = ").Append(x_.SID)
                .ToString();
        }

        #endregion

        #region DORVIZO_PROJECT_NVPS

        [NotNull]
        internal static DORVIZO_PROJECT_NVPS ToDb([NotNull] this NRFolderNvp nvp)
        {
            // Assigns the name, value, folder ID and profile ID straight from the pair, with no
            // parsing and no emptiness checks. Only MODIFIED_OFFLINE is fixed to "N".
            var d = new DORVIZO_PROJECT_NVPS();

            d.MODIFIED_OFFLINE = "N";
            d.NAME = nvp.Name;
            d.PRJ_ID = nvp.FolderId;
            d.SID = nvp.Sid;
            d.VALUE = nvp.Value;

            return d;
        }

        [NotNull]
        internal static string DumpProjectNvps([NotNull] string strDatabaseName_)
        {
            // Lists every DORVIZO_PROJECT_NVPS row of the named database under its table-name
            // header, one line per row.
            return DBManager
                .GetData(strDatabaseName_, db => db.DORVIZO_PROJECT_NVPS)
                .Aggregate(new StringBuilder().AppendLine("DORVIZO_PROJECT_NVPS:"), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        [NotNull]
        internal static string Dump([NotNull] this DORVIZO_PROJECT_NVPS x_)
        {
            // Unlike the other dumps, the labels after the first are written with "= " directly
            // after the name, as in "NAME= x".
            return new StringBuilder()
                .Append("MODIFIED_OFFLINE = ").Append(x_.MODIFIED_OFFLINE)
                .Append(", NAME= ").Append(x_.NAME)
                .Append(", PRJ_ID= ").Append(x_.PRJ_ID)
                .Append(", SID= ").Append(x_.SID)
                .Append(", VALUE= ").Append(x_.VALUE)
                .ToString();
        }

        #endregion

        #region IEnumerable<T> extension

        [NotNull]
        internal static IEnumerable ToNonGeneric<T>([NotNull] this IEnumerable<T> list_)
        {
            // Enumerates the source once, eagerly, into an ArrayList. The returned list is a
            // snapshot, so later changes to the source are not seen, and value-type elements are
            // boxed. An empty source yields an empty list.
            ArrayList al = new ArrayList();
            foreach (T t in list_)
            {
                al.Add(t);
            }
            return al;
        }

        #endregion

        #region NRSyncItem extension

        [NotNull]
        internal static string Dump([NotNull] this SyncItemType x)
        {
            // Maps each sync item type to a lower-case name. The undefined type and any value that
            // matches no case both fall to the last branch, so an out-of-range enum value prints
            // as "undefinedsyncitemtype".
            switch (x)
            {
                case SyncItemType.checkOutListSyncItemType:
                    return "checkoutlistsyncitemtype";
                case SyncItemType.documentSyncItemType:
                    return "documentsyncitemtype";
                case SyncItemType.folderSyncItemType:
                    return "foldersyncitemtype";
                case SyncItemType.markedExcludedFolderSyncItemType:
                    return "markedexcludedfoldersyncitemtype";
                case SyncItemType.markedIncludedFolderSyncItemType:
                    return "markedincludedfoldersyncitemtype";
                case SyncItemType.myFavoritesSyncItemType:
                    return "myfavoritessyncitemtype";
                case SyncItemType.myMattersSyncItemType:
                    return "mymatterssyncitemtype";
                case SyncItemType.workListSyncItemType:
                    return "worklistsyncitemtype";
                case SyncItemType.undefinedSyncItemType:
                default:
                    return "undefinedsyncitemtype";
            }
        }

        [NotNull]
        internal static string Dump([NotNull] this NRSyncItem syncitem_)
        {
            // Prints all sync item properties on one line and uses the type's lower-case name from
            // the enum Dump instead of the enum's own text.
            return new StringBuilder()
                .Append("ItemId = ").Append(syncitem_.ItemId)
                .Append(", ItemVersion = ").Append(syncitem_.ItemVersion)
                .Append(", ItemType = ").Append(syncitem_.ItemType.Dump())
                .Append(", Sid = ").Append(syncitem_.Sid)
                .Append(", UserNum = ").Append(syncitem_.UserNum)
                .Append(", VersionHandling = ").Append(syncitem_.VersionHandling)
                .Append(", EditWhen = ").Append(syncitem_.EditWhen)
                .ToString();
        }

        [NotNull]
        internal static string ShortDump([NotNull] this NRSyncItem syncitem_)
        {
            // Builds a compact label: the type name, then the item ID only when it is positive,
            // then ".version" only when both ID and version are positive. For example, ID 1234
            // with version 2 gives "documentsyncitemtype 1234.2". ID 0 gives just
            // "documentsyncitemtype", whatever the version.
            StringBuilder sb = new StringBuilder().Append(syncitem_.ItemType.Dump());
            if (syncitem_.ItemId > 0)
            {
                sb.Append(" ").Append(syncitem_.ItemId);
                if (syncitem_.ItemVersion > 0)
                {
                    sb.Append(".").Append(syncitem_.ItemVersion);
                }
            }
            return sb.ToString();
        }

        [NotNull]
        internal static string Dump([NotNull] this IEnumerable<NRSyncItem> syncitems_)
        {
            // Starts with an empty line and then writes one full Dump line per sync item.
            return
                syncitems_
                    .Aggregate(new StringBuilder().AppendLine(), (sb, x) => sb.AppendLine(Dump(x)), sb => sb.ToString());
        }

        [NotNull]
        internal static string ShortDump([NotNull] this IEnumerable<NRSyncItem> syncitems_)
        {
            // Starts with an empty line and then writes each item's compact label on its own line
            // after the prefix "   + ", so a list reads as an indented bullet list under the
            // caller's text.
            return
                syncitems_
                    .Aggregate(new StringBuilder().AppendLine(), (sb, x) => sb.AppendLine("   + " + x.ShortDump()), sb => sb.ToString());
        }

        #endregion

        static object ms_locker = new object();
    }
}
