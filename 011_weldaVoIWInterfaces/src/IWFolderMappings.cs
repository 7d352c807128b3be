/*
 * COM-visible, enumerable set of folder mappings that can be tested and pruned by email folder ID
 * string. It also exposes a count, the folder name and a settable folder.
 */
namespace weldaVo.IWInterfaces
{
    using System.Collections;
    using System.Runtime.InteropServices;

    // Runtime.InteropServices.uuid("16712D04-086C-4B47-82BB-97C65BF555EB"),
    // IDL helpstring("A collection of DocumentFolderMappings."),]

    [ComVisible(true)]
    [Guid("16712D04-086C-4B47-82BB-97C65BF555EB")]
    public interface IWFolderMappings : IEnumerable
    {
        int Count { get; }

        bool ContainsEMFolder(string strFolderid);

        void Remove(string strFolderid);

        string FolderName { get; }

        IWFolder Folder { get; set; }
    }
}
