/*
 * Declares the operations an OSFolder delegates to: supplying its subfolder collection, its
 * document folders and its contents.
 */
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode.Interfaces {
  internal abstract partial class FolderOpsBase {

    OSFolder m_FolderBase;

    internal abstract FoldersBase GetFolders();
    internal abstract ContentsBase GetContents();
    internal abstract FoldersBase GetDocumentFolders();
  }
}
