/*
 * Accessibility object for a ResultGrid that forwards reads and writes of its Value to the
 * accessibility object of the grid's ScrollablePanel, so both report one value.
 */
using System.Windows.Forms;

namespace WSExpressSearch
{
    class ResultGridAccessibleObject:Control.ControlAccessibleObject
    {
        public ResultGridAccessibleObject(ResultGrid owner):base(owner)
        {

        }

        public override string Value
        {
            get
            {
                return (((this.Owner as ResultGrid)).ScrollablePanel).AccessibilityObject.Value;
            }
            set
            {
                (((this.Owner as ResultGrid)).ScrollablePanel).AccessibilityObject.Value = value;
            }
        }
    }
}
