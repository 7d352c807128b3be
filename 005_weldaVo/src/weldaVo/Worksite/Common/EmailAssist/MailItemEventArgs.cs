/*
 * Event arguments that carry one integer, set once in the constructor and read through HashCode;
 * nothing else is stored.
 */
using System;  
  
namespace weldaVo.Worksite.Common.EmailAssist  
{  
    public class MailItemEventArgs : EventArgs   
    {  
        readonly int hashCode;  

        public int HashCode
        {
            get
            {
                return hashCode;
            }
        }  

        public MailItemEventArgs(int Hash)  
        {  
            hashCode = Hash;  
        }  
    }  
}
