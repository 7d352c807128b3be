using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using log4net;

using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.WorkSite.DmsCOM;

using JetBrains.Annotations;

namespace Com.Jaldenex.MobileMode.OffSite
{
    /// <summary>
    /// Moves a document version's profile (DORVIZO_DOCMASTER, DORVIZO_CHECKOUT) and its content file
    /// (FileServer\database\docnum.version) in and out of the offsite repository together: the file
    /// work runs as a FileTransaction, the rows in one database transaction, and the file work is
    /// rolled back when the rows cannot be written.
    /// A profile is locked by a lock string (for instance the sync worker's) before it is changed;
    /// every call that succeeds releases the lock, a failed call leaves it to the caller.
    /// </summary>
    internal static class FileTransfer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FileTransfer));

        private static readonly object ms_locker = new object();

        private static readonly Dictionary<string, string> ms_locks = new Dictionary<string, string>();

        [NotNull]
        private static string lockKey([NotNull] string strDatabaseName_, double docnum_, int version_)
        {
            return strDatabaseName_.ToUpper() + "!" + OffSiteDirectories.makeFileName(docnum_, version_);
        }

        // The repository's paths are built with backslashes (OffSiteDirectories), so folders are
        // derived from the database name, not split off a path.
        [NotNull]
        private static string contentDir([NotNull] string strDatabaseName_)
        {
            return OffSiteDirectories.FileServer.subDB(strDatabaseName_);
        }

        [NotNull]
        internal static string contentPath([NotNull] string strDatabaseName_, double docnum_, int version_)
        {
            return contentDir(strDatabaseName_).subFilePath(docnum_, version_);
        }

        [NotNull]
        private static string deletedPath([NotNull] string strDatabaseName_, double docnum_, int version_)
        {
            return FileTransaction.GetTempFileName(contentDir(strDatabaseName_), "del-" + OffSiteDirectories.makeFileName(docnum_, version_));
        }

        /// <summary>
        /// Takes the profile for strOurLock_. Succeeds when nobody holds it or strOurLock_ already does.
        /// </summary>
        internal static bool lockProfile([NotNull] string strDatabaseName_, double docnum_, int version_, [NotNull] string strOurLock_)
        {
            string key = lockKey(strDatabaseName_, docnum_, version_);
            lock (ms_locker)
            {
                string holder;
                if (ms_locks.TryGetValue(key, out holder) && holder != strOurLock_)
                {
                    log.DebugFormat("Profile {0} is locked by {1}; {2} has to wait", key, holder, strOurLock_);
                    return false;
                }
                ms_locks[key] = strOurLock_;
                return true;
            }
        }

        internal static bool unlockProfile([NotNull] string strDatabaseName_, double docnum_, int version_, [CanBeNull] ILog log_)
        {
            string key = lockKey(strDatabaseName_, docnum_, version_);
            lock (ms_locker)
            {
                if (!ms_locks.Remove(key) && log_ != null && log_.IsDebugEnabled)
                {
                    log_.Debug("unlockProfile: " + key + " was not locked");
                }
            }
            return true;
        }

        private static bool isLockedByOther([NotNull] string strDatabaseName_, double docnum_, int version_, [NotNull] string strOurLock_)
        {
            lock (ms_locker)
            {
                string holder;
                return ms_locks.TryGetValue(lockKey(strDatabaseName_, docnum_, version_), out holder) && holder != strOurLock_;
            }
        }

        [CanBeNull]
        private static EncryptTransform makeTransform([CanBeNull] EncryptionClass encryption_, bool bEncrypt_)
        {
            return encryption_ == null ? null : new EncryptTransform(encryption_, bEncrypt_);
        }

        /// <summary>
        /// Runs the file steps in a FileTransaction and the row steps in one database transaction;
        /// the files are committed only when the rows are, and rolled back otherwise.
        /// </summary>
        private static bool transfer([NotNull] string strTransName_, [NotNull] string strDatabaseName_, double docnum_, int version_,
            [NotNull] Action<FileTransaction> files_, [NotNull] Func<Iman, bool> rows_)
        {
            var trans = new FileTransaction();
            try
            {
                trans.begin(strTransName_, strDatabaseName_, docnum_.ToString(CultureInfo.InvariantCulture),
                    version_.ToString(CultureInfo.InvariantCulture), DateTime.Now.ToString("s", CultureInfo.InvariantCulture), "ft");
                files_(trans);
                trans.intendToCommit();
                if (!DBManager.RunTrans(strDatabaseName_, rows_))
                {
                    trans.rollback();
                    return false;
                }
                trans.commit();
                return true;
            }
            catch (Exception e)
            {
                log.Error(strTransName_ + " " + OffSiteDirectories.makeFileName(docnum_, version_) + ": " + e.Message, e);
                try { trans.rollback(); }
                catch (Exception e2) { log.Error(MMR.CouldNotRollbackFileTransaction, e2); }
                return false;
            }
            finally
            {
                trans.Dispose();
            }
        }

        private static void putContent([NotNull] FileTransaction trans_, [NotNull] string strDatabaseName_, double docnum_, int version_, [NotNull] string strPath_, bool bLeaveExistingCopy_, [CanBeNull] EncryptionClass encryption_)
        {
            Directory.CreateDirectory(contentDir(strDatabaseName_));
            string strTarget_ = contentPath(strDatabaseName_, docnum_, version_);
            if (bLeaveExistingCopy_)
            {
                trans_.copyFile(strPath_, strTarget_, true, makeTransform(encryption_, true));
            }
            else
            {
                if (File.Exists(strTarget_))
                {
                    trans_.deleteFile(strTarget_, deletedPath(strDatabaseName_, docnum_, version_));
                }
                trans_.moveFile(strPath_, strTarget_, makeTransform(encryption_, true));
            }
        }

        private static void writeCheckout([NotNull] Iman db_, double docnum_, int version_, [CanBeNull] DORVIZO_CHECKOUT checkout_)
        {
            db_.DORVIZO_CHECKOUT.DeleteAllOnSubmit(db_.DORVIZO_CHECKOUT.Where(x => x.DOCNUM == docnum_ && x.VERSION == version_));
            if (checkout_ != null)
            {
                checkout_.DOCNUM = docnum_;
                checkout_.VERSION = version_;
                db_.DORVIZO_CHECKOUT.InsertOnSubmit(checkout_);
            }
        }

        internal static bool copyToPath([NotNull] string strDatabaseName_, double docnum_, int version_, [NotNull] string strOurLock_, [NotNull] string strPath_, [CanBeNull] ILog log_, [CanBeNull] EncryptionClass encryption_)
        {
            if (isLockedByOther(strDatabaseName_, docnum_, version_, strOurLock_))
            {
                return false;
            }
            string source = contentPath(strDatabaseName_, docnum_, version_);
            if (!File.Exists(source))
            {
                if (log_ != null) log_.Error("copyToPath: no content file " + source);
                return false;
            }
            EncryptTransform transform = makeTransform(encryption_, false);
            if (transform == null)
            {
                File.Copy(source, strPath_, true);
            }
            else
            {
                transform.Transform(source, strPath_);
            }
            return true;
        }

        internal static bool deleteExistingProfileAndDocument([NotNull] string strDatabaseName_, double docnum_, int version_, [NotNull] string strOurLock_)
        {
            string file = contentPath(strDatabaseName_, docnum_, version_);
            bool ok = transfer("delete", strDatabaseName_, docnum_, version_,
                trans =>
                {
                    if (File.Exists(file))
                    {
                        trans.deleteFile(file, deletedPath(strDatabaseName_, docnum_, version_));
                    }
                },
                db =>
                {
                    db.DORVIZO_DOCMASTER.DeleteAllOnSubmit(db.DORVIZO_DOCMASTER.Where(x => x.DOCNUM == docnum_ && x.VERSION == version_));
                    writeCheckout(db, docnum_, version_, null);
                    return true;
                });
            if (ok)
            {
                OffSiteMainDbUtils.noteContentChange();
                unlockProfile(strDatabaseName_, docnum_, version_, log);
            }
            return ok;
        }

        internal static bool insertNewProfileAndDocument([NotNull] string strDatabaseName_, [NotNull] string strPath_, [NotNull] DORVIZO_DOCMASTER newprofile_, [CanBeNull] DORVIZO_CHECKOUT checkout_, [NotNull] string strOurLock_, bool bLeaveExistingCopy_, [CanBeNull] EncryptionClass encryption_)
        {
            if (!lockProfile(strDatabaseName_, newprofile_.DOCNUM, newprofile_.VERSION, strOurLock_))
            {
                return false;
            }
            bool ok = transfer("insert", strDatabaseName_, newprofile_.DOCNUM, newprofile_.VERSION,
                trans => putContent(trans, strDatabaseName_, newprofile_.DOCNUM, newprofile_.VERSION, strPath_, bLeaveExistingCopy_, encryption_),
                db =>
                {
                    db.DORVIZO_DOCMASTER.InsertOnSubmit(newprofile_);
                    writeCheckout(db, newprofile_.DOCNUM, newprofile_.VERSION, checkout_);
                    return true;
                });
            if (ok)
            {
                OffSiteMainDbUtils.noteContentChange(newprofile_);
            }
            unlockProfile(strDatabaseName_, newprofile_.DOCNUM, newprofile_.VERSION, log);
            return ok;
        }

        internal static bool insertNewProfileAndDocumentToFolder([NotNull] string strDatabaseName_, [NotNull] string strPath_, [NotNull] DORVIZO_DOCMASTER newprofile_, [CanBeNull] DORVIZO_CHECKOUT checkout_, int folderid_, [NotNull] string strProjectModifiedOffline_, [NotNull] string strOurLock_, bool bLeaveExistingCopy_, [CanBeNull] EncryptionClass encryption_)
        {
            if (!insertNewProfileAndDocument(strDatabaseName_, strPath_, newprofile_, checkout_, strOurLock_, bLeaveExistingCopy_, encryption_))
            {
                return false;
            }
            return ImanDbUtils.documentBelongsToProject(strDatabaseName_, newprofile_.DOCNUM, folderid_)
                || ImanDbUtils.addDocumentToProject(strDatabaseName_, newprofile_.DOCNUM, folderid_, strProjectModifiedOffline_);
        }

        /// <summary>
        /// Stores the profile as the next version of its document (one above the highest stored
        /// version); newversion_ is 0 when nothing was stored.
        /// </summary>
        internal static bool insertNewProfileAndDocumentWithNewVersion([NotNull] string strDatabaseName_, [NotNull] string strPath_, [NotNull] DORVIZO_DOCMASTER newprofile_, [CanBeNull] DORVIZO_CHECKOUT checkout_, [NotNull] string strOurLock_, bool bLeaveExistingCopy_, out int newversion_, [CanBeNull] EncryptionClass encryption_)
        {
            newversion_ = 0;
            double docnum = newprofile_.DOCNUM;
            var versions = DBManager.GetData(strDatabaseName_, db => db.DORVIZO_DOCMASTER.Where(x => x.DOCNUM == docnum).Select(x => x.VERSION));
            int version = versions.Any() ? versions.Max() + 1 : 1;
            newprofile_.VERSION = version;
            if (!insertNewProfileAndDocument(strDatabaseName_, strPath_, newprofile_, checkout_, strOurLock_, bLeaveExistingCopy_, encryption_))
            {
                return false;
            }
            newversion_ = version;
            return true;
        }

        /// <summary>
        /// Replaces the stored profile (and checkout) by updatedProfile_ and the content by the file
        /// at strPath_. bProfileChanged_ alone (same file) still rewrites the profile.
        /// </summary>
        internal static bool updateExistingProfileAndDocument([NotNull] string strDatabaseName_, [NotNull] string strPath_, [NotNull] DORVIZO_DOCMASTER updatedProfile_, [CanBeNull] DORVIZO_CHECKOUT checkout_, [NotNull] string strOurLock_, bool bLeaveExistingCopy_, bool bProfileChanged_, [CanBeNull] EncryptionClass encryption_)
        {
            double docnum = updatedProfile_.DOCNUM;
            int version = updatedProfile_.VERSION;
            if (!lockProfile(strDatabaseName_, docnum, version, strOurLock_))
            {
                return false;
            }
            string target = contentPath(strDatabaseName_, docnum, version);
            bool bNewContent = !string.Equals(Path.GetFullPath(strPath_), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase);
            bool ok = transfer("update", strDatabaseName_, docnum, version,
                trans =>
                {
                    if (bNewContent)
                    {
                        putContent(trans, strDatabaseName_, docnum, version, strPath_, bLeaveExistingCopy_, encryption_);
                    }
                },
                db =>
                {
                    db.DORVIZO_DOCMASTER.DeleteAllOnSubmit(db.DORVIZO_DOCMASTER.Where(x => x.DOCNUM == docnum && x.VERSION == version));
                    db.SubmitChanges();
                    db.DORVIZO_DOCMASTER.InsertOnSubmit(updatedProfile_);
                    writeCheckout(db, docnum, version, checkout_);
                    return true;
                });
            if (ok)
            {
                if (bNewContent || bProfileChanged_)
                {
                    OffSiteMainDbUtils.noteContentChange(updatedProfile_);
                }
                unlockProfile(strDatabaseName_, docnum, version, log);
            }
            return ok;
        }

        /// <summary>
        /// After the server took an offline version: moves it to the number and version the
        /// server gave (updatedProfile_), with its content file and folder memberships.
        /// </summary>
        internal static bool resolveUpdate([NotNull] string strDatabaseName_, int olddocnum_, int oldversion_, [NotNull] DORVIZO_DOCMASTER updatedProfile_, [CanBeNull] DORVIZO_CHECKOUT checkout_, [NotNull] string strOurLock_, [CanBeNull] EncryptionClass encryption_)
        {
            double newdocnum = updatedProfile_.DOCNUM;
            int newversion = updatedProfile_.VERSION;
            bool bMoved = newdocnum != olddocnum_ || newversion != oldversion_;
            string oldfile = contentPath(strDatabaseName_, olddocnum_, oldversion_);
            string newfile = contentPath(strDatabaseName_, newdocnum, newversion);
            bool ok = transfer("resolve", strDatabaseName_, olddocnum_, oldversion_,
                trans =>
                {
                    if (bMoved && File.Exists(oldfile))
                    {
                        trans.moveFile(oldfile, newfile, null);
                    }
                },
                db =>
                {
                    var oldcheckout = db.DORVIZO_CHECKOUT.Where(x => x.DOCNUM == olddocnum_ && x.VERSION == oldversion_).ToList();
                    db.DORVIZO_DOCMASTER.DeleteAllOnSubmit(db.DORVIZO_DOCMASTER.Where(x => x.DOCNUM == olddocnum_ && x.VERSION == oldversion_));
                    db.DORVIZO_CHECKOUT.DeleteAllOnSubmit(oldcheckout);
                    db.SubmitChanges();
                    db.DORVIZO_DOCMASTER.InsertOnSubmit(updatedProfile_);
                    if (checkout_ != null)
                    {
                        writeCheckout(db, newdocnum, newversion, checkout_);
                    }
                    if (newdocnum != olddocnum_)
                    {
                        // ITEM_ID is part of the row's key, so it is changed by a command, not on the entity.
                        db.ExecuteCommand("UPDATE DORVIZO_PROJECT_ITEMS SET ITEM_ID = {0} WHERE ITEM_ID = {1} AND ITEMTYPE = 'D' AND ITEM_DB IS NULL", newdocnum, (double)olddocnum_);
                    }
                    return true;
                });
            if (ok)
            {
                unlockProfile(strDatabaseName_, olddocnum_, oldversion_, log);
            }
            return ok;
        }
    }
}
