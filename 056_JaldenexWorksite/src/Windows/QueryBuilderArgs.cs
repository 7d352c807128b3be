using System;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Class QueryBuilderArgs.
    /// </summary>
    public class QueryBuilderArgs : EventArgs
    {

        #region Class members
        // the scope object of the query
        IManObject objectScope;

        /// <summary>
        /// the query builder text.
        /// </summary>
        string strArgument = string.Empty;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryBuilderArgs"/> class.
        /// </summary>
        /// <param name="strText">The string text.</param>
        /// <param name="_scope">The scope object.</param>
        public QueryBuilderArgs(string strText , IManObject _scope)
        {
            // The scope and text are stored as given, with no null check, so handlers must allow
            // for a null scope or text.
            objectScope = _scope;
            strArgument = strText;

        }


        #region properties
        /// <summary>
        /// Gets the query builder text.
        /// </summary>
        /// <value>The query builder text.</value>
        public String QueryBuilderText
        {
            // The text defaults to empty but the constructor always overwrites it, so a null
            // argument is returned as null.
            get
            {
                return strArgument;
            }

        }
        
        /// <summary>
        /// Gets the scope object.
        /// </summary>
        /// <value>The scope object.</value>
        public IManObject ScopeObject
        {
            get
            {
                return objectScope;
            }
        }
        #endregion
      
    }
}
