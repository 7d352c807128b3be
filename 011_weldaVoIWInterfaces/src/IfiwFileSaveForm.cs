namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwFileSaveForm : IfiwForm
#else
    public interface IfiwFileSaveForm : IfiwForm
#endif
    {
        string SavedFileName { get; set; }

        string StartingDoc { get; set; }

        string StartingProfile { get; set; }
    }
}
