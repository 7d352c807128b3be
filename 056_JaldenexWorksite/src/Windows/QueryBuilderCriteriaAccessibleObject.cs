/*
 * Gives accessibility clients a name for a QueryBuilderCriteriaControl, using the control's
 * Caption first and falling back to its Text when Caption is null.
 */
using System.Windows.Forms;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Accessible object for the QueryBuilderCriteriaControl class.
    /// </summary>
    internal class QueryBuilderCriteriaAccessibleObject
        : Control.ControlAccessibleObject
    {

        public QueryBuilderCriteriaAccessibleObject(
          QueryBuilderCriteriaControl owner)
            : base(owner) { }


        public override string Name
        {
            get
            {
                 //this should get the displayed caption
                string name
                    = (Owner as QueryBuilderCriteriaControl).Caption;

                // An empty Caption is still returned as the name; only null falls back to Text.
                if (name != null)
                    return name;

                return Owner.Text;
            }

            set { base.Name = value; }
        }
    }

}
