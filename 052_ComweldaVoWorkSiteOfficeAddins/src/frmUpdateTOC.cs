/*
 * Dialog that records which table-of-contents update the user picked, which stays at page numbers
 * only until OK is clicked.
 */
using System;
using System.Windows.Forms;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class frmUpdateTOC : LocalizablefrmUpdateTOC
    {
        private EnumUpdateTOCTYPE _enumTOCType;
        public frmUpdateTOC()
            
        {
            this._enumTOCType = EnumUpdateTOCTYPE.PageNumbersOnly;
            btnOK.Click += new EventHandler(btnOK_Click);
        }
        
        void btnOK_Click(object sender, EventArgs e)
        {
            // Only the OK click updates the choice: radioButton1 checked means page numbers only,
            // and anything else means all attributes.
            this._enumTOCType = radioButton1.Checked?EnumUpdateTOCTYPE.PageNumbersOnly:EnumUpdateTOCTYPE.AllAttributes;
        }

        public EnumUpdateTOCTYPE UpdateTOCType
        {
            get
            {
                return this._enumTOCType;
            }
        }
    }
}
