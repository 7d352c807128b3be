/*
 * Extension methods that turn REST response contracts into object-model types and map strings or
 * enums to and from REST values. Object conversions return null for null input. String-to-enum
 * conversions ignore case and throw ArgumentOutOfRangeException for text they do not know.
 * Documents and folders are built by serializing the contract to JSON and passing that to their
 * constructors. Users, ACLs and checkout info are copied field by field.
 */
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using weldaVo.Work.RestServices;
using static weldaVo.Work.RestServices.WRestResponseContracts;
using System;
using static weldaVo.Work.RestServices.WRestDocumentSecurity;

namespace weldaVo.iwObjects
{
    public static class WRestConvert
    {
        #region To iw object

        /// <summary>
        /// Copies each user field directly from the contract; the result gets no further checks.
        /// </summary>
        public static IWUser ToWUser(this Work.RestServices.WRestResponseContracts.UserDetails input)
        {
            if (input == null)
            {
                return null;
            }

            var ret = new WUser()
            {
                distinguished_name = input.DistinguishedName,
                email = input.Email,
                full_name = input.FullName,
                id = input.Id,
                is_external = input.IsExternal,
                location = input.Location,
                phone = input.Phone,
                preferred_database = input.PreferredDatabase,
                sync_id = input.SyncId,
                user_domain = input.UserDomain,
                user_id = input.UserId,
                user_nos = input.UserNos
            };
            return ret;
        }

        /// <summary>
        /// Maps an attribute to its REST field name. Only description, size and type are supported;
        /// any other value, such as wpaDocNum, throws NotImplementedException.
        /// </summary>
        public static string From(this WSProfileAttributeID input)
        {
            string output = string.Empty;
            switch (input)
            {
                case WSProfileAttributeID.wpaDescription:
                    output = "description";
                    break;
                case WSProfileAttributeID.wpaSize:
                    output = "docsize";
                    break;
                case WSProfileAttributeID.wpaType:
                    output = "type";
                    break;
                default:
                    throw new NotImplementedException("ConvertProfileAttributeID");
            }
            return output;
        }

        /// <summary>
        /// Matches ignore case, so "PUBLIC" gives wstPublic. Null or unknown text, such as
        /// "shared", throws.
        /// </summary>
        public static WSecurityType ToWSecurityType(this string input)
        {
            if (string.Compare(input, "public", true) == 0)
            {
                return WSecurityType.wstPublic;
            }
            if (string.Compare(input, "private", true) == 0)
            {
                return WSecurityType.wstPrivate;
            }
            if (string.Compare(input, "view", true) == 0)
            {
                return WSecurityType.wstView;
            }
            throw new ArgumentOutOfRangeException(string.Format("not supported default security value {0}", input));
        }

        /// <summary>
        /// Field-by-field copy of one security entry.
        /// </summary>
        public static IWACL ToWAcl(this DocSecurity input)
        {
            if (input == null)
            {
                return null;
            }

            return new WACL()
            {
                id = input.Id,
                type = input.Type,
                access_level = input.AccessLevel,
                name = input.Name,
                sid = input.Sid,
                access = ((WSAccessRights)input.Access)
            };
        }

        /// <summary>
        /// Round-trips through JSON, so WDocument sees the contract's serialized field names.
        /// </summary>
        public static IWDocument ToWDocument(this DocProfile input)
        {
            if (input == null)
            {
                return null;
            }

            return new WDocument(WJsonConvert.ToJsonString(input));
        }

        /// <summary>
        /// Copies the checkout fields one by one; the portable flag becomes its ToString text.
        /// </summary>
        public static IWCheckoutInfo ToWCheckoutInfo(this Work.RestServices.WRestResponseContracts.CheckoutInfo input)
        {
            if (input == null)
            {
                return null;
            }

            var ret = new WCheckoutInfo()
            {
                alias = input.Alias,
                app_name = input.AppName,
                author = input.Author,
                checkout_comment = input.CheckoutComment,
                checkout_date = input.CheckoutDate,
                checkout_description = input.CheckoutDescription,
                checkout_due_date = input.CheckoutDueDate,
                checkout_location = input.CheckoutLocation,
                checkout_path = input.CheckoutPath,
                checkout_portable = input.CheckoutPortable.ToString(),
                database = input.Database,
                document_number = input.DocumentNumber,
                version = input.Version,
                in_use_by = input.InUseBy,
                in_use_by_description = input.InUseByDescription
            };
            return ret;
        }

        /// <summary>
        /// Null, empty or whitespace text gives wstUnknown instead of throwing. "Email" gives
        /// wstEmail, and any other text throws.
        /// </summary>
        public static WSTypes ToWSTypes(this string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return WSTypes.wstUnknown;
            }
            if (string.Compare(input, "document", true) == 0)
            {
                return WSTypes.wstDocument;
            }
            if (string.Compare(input, "email", true) == 0)
            {
                return WSTypes.wstEmail;
            }
            throw new ArgumentOutOfRangeException(string.Format("not supported worksite type value {0}", input));
        }

        /// <summary>
        /// Built from the node's JSON text, the same way as ToWDocument.
        /// </summary>
        public static IWFolder ToWFolder(this FolderNode input)
        {
            if (input == null)
            {
                return null;
            }

            return new WFolder(WJsonConvert.ToJsonString(input));
        }
        #endregion
    }
}
