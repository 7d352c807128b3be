/*
 * Runs a caller-supplied unit of LINQ to SQL work inside a TransactionScope, and retries it on a
 * fresh context after certain failures. An OffSiteTransaction holds a description used in log
 * messages and up to four optional callbacks: PreTrans runs before the scope opens, WithinTrans
 * does the work inside it, RollbackTrans runs after a caught exception, and PostTrans runs after a
 * success that is not being retried. RunTrans calls them in that order and asks the factory for a
 * new context on each attempt. When PreTrans or PostTrans returns false, or RollbackTrans returns
 * false in any handler except the general one, the run ends at once with false.
 */
using System;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Threading;
using System.Transactions;
using log4net;

namespace Com.Jaldenex.MobileMode.OffSite
{
    /// <summary>
    /// Represents a database transaction on a separate thread.  If applicable, it carries warnings
    /// from the transaction, its error and success statuses, and, if the transaction was aborted, 
    /// the exception that aborted the transaction.
    /// </summary>
    internal class OffSiteTransaction<DbType> where DbType : DataContext
    {
        /// <summary>
        /// Used by TransactionHelpers.RunTrans for every warning and error about this transaction,
        /// with Desc as the message prefix.
        /// </summary>
        internal readonly ILog log = LogManager.GetLogger(typeof(OffSiteTransaction<DbType>));

        internal string Desc { get; set; }
        internal Func<DbType, bool> PreTrans { get; set; }
        internal Func<DbType, bool> WithinTrans { get; set; }
        /// <summary>
        /// The second argument is the overall success flag; RunTrans only calls this when that flag
        /// is true, so it always receives true.
        /// </summary>
        internal Func<DbType, bool, bool> PostTrans { get; set; }
        internal Func<DbType, bool> RollbackTrans { get; set; }

        internal OffSiteTransaction() { }
        /// <summary>
        /// Shortcut for the case where only the in-transaction work is needed and the other
        /// callbacks stay null.
        /// </summary>
        internal OffSiteTransaction(Func<DbType, bool> fWithin_)
        {
            WithinTrans = fWithin_;
        }
    }

    internal static class TransactionHelpers
    {
        /// <summary>
        /// Limit for retries after change conflicts or transaction errors; nRetry counts these
        /// together with the single retry granted to duplicate-key and invalid-operation failures.
        /// </summary>
        private static readonly int ms_nMaxRetries = 10;
        private static object m_locker = new object();

        /// <summary>
        /// fMakeDb_ receives true on every attempt after the first retry is scheduled, so the
        /// factory can build retry contexts differently. The method returns false when a callback
        /// vetoes or an error is not retried, and rethrows exceptions outside the specifically
        /// handled kinds after calling RollbackTrans.
        /// </summary>
        internal static bool RunTrans<DbType>(
            Func<bool, DbType> fMakeDb_,
            IsolationLevel isolation_,
            OffSiteTransaction<DbType> trans_) where DbType : DataContext
        {
            bool retry   = true;
            bool success = true;
            int nRetry   = 0;
            // Becomes true once any retry is scheduled and stays true; this is the value passed to
            // fMakeDb_.
            bool bRetry  = false;

            while (retry)
            {
                var db = fMakeDb_(bRetry);
                // Cleared at the start of each pass, so the loop repeats only if a catch block
                // sets it again.
                retry = false;

                try
                {
                    if (trans_.PreTrans != null && !trans_.PreTrans(db))
                    {
                        return false;
                    }

                    // Required joins an ambient transaction if one exists; the scope times out
                    // after 15 minutes.
                    var ts = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions()
                      {
                          Timeout = new TimeSpan(0, 15, 0),
                          IsolationLevel = isolation_
                      });
                    using (ts)
                    {
                        // throws ChangeConflictException when inconsistent changes were detected
                        bool bSuccessfulTransaction = false;
                        if (trans_.WithinTrans != null)
                        {
                            bSuccessfulTransaction = trans_.WithinTrans(db);
                        }

                        // Without Complete, disposing the scope rolls the work back, yet success
                        // below is still set to true, so a false WithinTrans still leads to
                        // PostTrans.
                        if (bSuccessfulTransaction)
                        {
                            db.SubmitChanges();
                            ts.Complete();
                            // successfully updated and committed transaction -> to call whatever post-trans task
                        }
                        success = true; // successful .....
                    }
                }
                catch (DuplicateKeyException e)
                {
                    if (trans_.RollbackTrans != null && !trans_.RollbackTrans(db))
                    {
                        return false;
                    }

                    // Duplicate keys get one retry only: the first failure sets bRetry and loops
                    // with fMakeDb_(true), and the next duplicate is logged as an error.
                    if (!bRetry)
                    {
                        bRetry = true;  
                        retry = true;
                        nRetry++;
                    }
                    else
                    {
                        success = false;
                        trans_.log.Error(trans_.Desc + MMR.DatabaseException, e);
                        trans_.log.Error(Environment.StackTrace);
                    }
                }
                catch (InvalidOperationException e)
                {
                    if (trans_.RollbackTrans != null && !trans_.RollbackTrans(db))
                    {
                        return false;
                    }

                    // Same single-retry rule as for duplicate keys; DuplicateKeyException is
                    // caught first because it derives from InvalidOperationException.
                    if (!bRetry)
                    {
                        bRetry = true;
                        retry = true;
                        nRetry++;
                    }
                    else
                    {
                        success = false;
                        trans_.log.Error(trans_.Desc + MMR.DatabaseException, e);
                        trans_.log.Error(Environment.StackTrace);
                    }
                }

                catch (ChangeConflictException e)
                {
                    if (trans_.RollbackTrans != null && !trans_.RollbackTrans(db))
                    {
                        return false;
                    }

                    // we only log an error on too many retries
                    if (nRetry < ms_nMaxRetries)
                    {
                        bRetry = true;
                        retry = true;
                        nRetry++;
                        trans_.log.Warn(trans_.Desc + MMR.TransactionDeadlockRetrying, e);                        
                    }
                    else
                    {
                        success = false;
                        trans_.log.Error(trans_.Desc + MMR.MaximumTransactionDeadlockRetriesReached, e);
                        trans_.log.Error(Environment.StackTrace);
                    }
                }
                catch (TransactionException e)// seems there are also TransactionExceptions ocassionally w/o other ChangeConflicts!
                {
                    if (trans_.RollbackTrans != null && !trans_.RollbackTrans(db))
                    {
                        return false;
                    }

                    // we only log an error on too many retries
                    if (nRetry < ms_nMaxRetries)
                    {
                        bRetry = true;
                        retry = true;
                        nRetry++;
                        trans_.log.Warn(trans_.Desc + MMR.TransactionDeadlockRetrying, e);
                    }
                    else
                    {
                        success = false;
                        trans_.log.Error(trans_.Desc + MMR.MaximumTransactionDeadlockRetriesReached, e);
                        trans_.log.Error(Environment.StackTrace);
                    }
                }
                catch (SqlException e)
                {
                    if (trans_.RollbackTrans != null && !trans_.RollbackTrans(db))
                    {
                        return false;
                    }

                    // SQL errors are never retried; the loop ends with success false.
                    success = false;
                    trans_.log.Error(trans_.Desc + MMR.DatabaseException, e);
                    trans_.log.Error(Environment.StackTrace);
                }
                catch (Exception e)
                {
                    // The rollback result is ignored here because the exception is rethrown either
                    // way.
                    if (trans_.RollbackTrans != null)
                    {
                        trans_.RollbackTrans(db);
                    }

                    success = false;
                    trans_.log.Error(trans_.Desc + MMR.DatabaseException, e);
                    trans_.log.Error(Environment.StackTrace);
                    throw;
                }

                // PostTrans is skipped on a retry pass and after a failure, so it runs at most
                // once per call.
                if (!retry && success)
                {
                    if (trans_.PostTrans != null)
                    {
                        if (!trans_.PostTrans(db, success))
                        {
                            return false;
                        }
                    }
                }
            }

            return success;
        }            
    }   
}
