// CustomFieldsMap: which profile fields of a filed e-mail's document hold its From, To,
// Cc, Bcc, sent and received time. The mapping is set per user under HKCU ...\8.0\EMM\Config\CustomFieldsMap (values From, To, Cc,
// Bcc, SendTime, ReceivedTime, each a profile attribute ID); a field that is not mapped is -1 and is not filled.
using Microsoft.Win32;

namespace weldaVo.Worksite.Common.EmailAssist
{
    internal sealed class CustomFieldsMap
    {
        private const string KeyPath = @"Software\Jaldenex\WorkSite\8.0\EMM\Config\CustomFieldsMap";
        private static CustomFieldsMap s_instance;

        public static CustomFieldsMap Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new CustomFieldsMap();
                return s_instance;
            }
        }

        private CustomFieldsMap()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                FromFieldId = Read(key, "From");
                ToFieldId = Read(key, "To");
                CcFieldId = Read(key, "Cc");
                BccFieldId = Read(key, "Bcc");
                SendTimeFieldId = Read(key, "SendTime");
                ReceivedTimeFieldId = Read(key, "ReceivedTime");
            }
        }

        private static int Read(RegistryKey key, string name)
        {
            if (key == null)
                return -1;
            object value = key.GetValue(name);
            int id;
            return value != null && int.TryParse(value.ToString(), out id) ? id : -1;
        }

        public int FromFieldId { get; private set; }
        public int ToFieldId { get; private set; }
        public int CcFieldId { get; private set; }
        public int BccFieldId { get; private set; }
        public int SendTimeFieldId { get; private set; }
        public int ReceivedTimeFieldId { get; private set; }
    }
}
