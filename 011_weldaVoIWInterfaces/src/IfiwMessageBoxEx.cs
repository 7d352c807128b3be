namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwMessageBoxEx : IfiwMessageBox, IfiwForm
#else
    public interface IfiwMessageBoxEx : IfiwMessageBox, IfiwForm
#endif
    {
        string Caption { set; }
        bool CheckboxVisible { set; }
        string CheckboxText { set; }
        bool CheckboxChecked { get; set; }
    }
}
