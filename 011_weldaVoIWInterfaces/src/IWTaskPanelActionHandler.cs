namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWTaskPanelActionHandler
#else
    public interface IWTaskPanelActionHandler
#endif
    {
        void TaskPanelOpen(string documentID);
        void TaskPanelCompare(string documentID, string profile);
        void TaskPanelEditProfile(string profile,
            string checkout_info, string workspace_info);
        void TaskPanelReplaceClauses(string clauses);
        void TaskPanelNavigate(string start_object);
    }
}
