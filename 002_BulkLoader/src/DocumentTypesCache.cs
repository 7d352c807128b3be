using System;
using System.Collections.Generic;
using System.IO;
// import all Interop modules to get the general types, especially Com.Jaldenex.WorkSite.weldaVo.IManDatabase
using Com.Jaldenex.WorkSite.weldaVo;

namespace BulkLoader
{
    /// <summary>
    /// Singleton cache providing document type extension to document type lookup
    /// </summary>
    internal class DocumentTypesCache
    {
        /// <summary>
        /// Maps an application extension without its dot (for example "doc") to a document type
        /// name. Comparison is case-sensitive because the dictionary uses the default comparer.
        /// </summary>
        Dictionary<string, string> _documentTypesCache = new Dictionary<string, string>();

        private static DocumentTypesCache _instance = null;
        private static object _instanceLock = new object();

        /// <summary>
        /// ctor - private c'tor for singleton. Access via instance
        /// </summary>
        DocumentTypesCache()
        {
        }

        /// <summary>
        /// The database passed in is only used on the first call. Later calls return the cache
        /// built from that first database and ignore their argument.
        /// </summary>
        internal static DocumentTypesCache Instance(IManDatabase database)
        {
            // Creation and filling both happen inside the lock, so a second thread waits until
            // Initialize has finished rather than seeing a half-filled cache.
            lock (_instanceLock)
            {
                if (_instance == null)
                {
                    Debug.SingletonDebug().Add(4,
                        "Creating singleton instance", 
                        "DocumentTypesCache.Instance");
                    // Each NEXT_VALUE is the first unused ID in its range. For example, 0 to 899
                    // runs up to QSEARCHTYPE at 448, so the next free value is 449. When you add
                    // an ID, take the NEXT_VALUE for its range and then increase it by one.
                    _instance = new DocumentTypesCache();
                    // If Initialize throws, _instance is already assigned, so later calls return a
                    // cache that is empty or only partly filled and never retry.
                    _instance.Initialize(database);
                }
            }
            return _instance;
        }

        /// <summary>
        /// Initialize - fill the cache
        /// </summary>
        /// <param name="database"></param>
        private void Initialize(IManDatabase database)
        {
            Debug.SingletonDebug().Add(4,
                "Initializing document types",
                "DocumentTypesCache.Initialize");
            IManDocumentTypes documentTypes =
                        database.SearchDocumentTypes(
                        String.Empty,
                        imSearchAttributeType.imSearchForApplicationExtension,
                        true);

            // The COM collection is 1-based, so the loop runs from 1 to Count inclusive.
            for (int i = 1; i <= documentTypes.Count; i++)
            {
                IManDocumentType current = documentTypes.Item(i);
                string documentTypeExtension = current.ApplicationExtension;
                string documentTypeName = current.Name;
                // When several types share an extension, the first one returned by the search wins
                // and the later ones are ignored.
                if (!this._documentTypesCache.ContainsKey(documentTypeExtension))
                {
                    this._documentTypesCache.Add(documentTypeExtension, documentTypeName);
                }
            }
            Debug.SingletonDebug().Add(4,
                "Finished initializing document types",
                "DocumentTypesCache.Initialize");
        }

        /// <summary>
        /// GetDocumentTypeFromPath - given local path with file,
        /// extract
        /// 1. file extension
        /// 2. document type from doc types based on file extension
        /// </summary>
        /// <param name="filePath">Path and file name. Extension is parsed out of filename and used
        /// to look up document type
        /// </param>
        /// <returns>document type from cache, or empty if extension not found (no change to doc type)</returns>
        internal string GetDocumentTypeFromPath(string filePath)
        {
            string documentType = string.Empty;
            Debug.SingletonDebug().Add(4,
                "Enter", "DocumentTypesCache.GetDocumentTypeFromPath");
            // Try to parse out the file extension from the file path.
            try
            {
                // Path.GetExtension returns the extension with its dot, for example ".docx", or an
                // empty string when the file has none. Invalid path characters throw, and the
                // catch below turns that into "no type".
                string fileExtension = Path.GetExtension(filePath);
                if (!string.IsNullOrEmpty(fileExtension))
                {
                    Debug.SingletonDebug().Add(4,
                        "File extension = " + fileExtension,
                        "DocumentTypesCache.GetDocumentTypeFromPath");
                    // strip out any leading or trailing '.'
                    fileExtension = fileExtension.Trim().Trim('.').Trim();
                    // if found in the cache, get the document type
                    if (_documentTypesCache.ContainsKey(fileExtension))
                    {
                        // An unknown extension leaves documentType empty, which callers treat as
                        // "leave the document type unchanged".
                        documentType = _documentTypesCache[fileExtension];
                    }
                }
            }
            catch(Exception)
            { }

            Debug.SingletonDebug().Add(4,
                "Exit", "DocumentTypesCache.GetDocumentTypeFromPath");
            return documentType;
        }

    }

}
