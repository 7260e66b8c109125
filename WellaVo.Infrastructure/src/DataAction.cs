namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Explicit numbers keep stored or passed values stable if members are reordered.
    /// </summary>
    public enum DataAction
    {
        Create = 0,
        Read = 1,
        Update = 2,
        Delete = 3,
        View = 4,
        EditLink = 5,
        Copy = 6,

        // The forms name the same actions in other words and casings; each such name is the
        // same value, so a form opened with one name and checking another still agrees.
        New = Create,
        Add = Create,
        add = Create,
        CREATE = Create,
        Insert = Create,
        INSERT = Create,
        DataInsert = Create,
        Edit = Update,
        edit = Update,
        EDIT = Update,
        UPDATE = Update,
        Modify = Update,
        DataUpdate = Update,
        Changed = Update,
        delete = Delete,
        DELETE = Delete,
        Deleted = Delete,
        DataDelete = Delete,
        Remove = Delete,
        Display = View,
        Show = View,
        Details = View,
        ReadOnly = View,
        History = View,
        FinanceHistory = View,
        CopyAdd = Copy,

        // Actions of their own that single forms tell apart.
        NewSetting = 9,
        Disable = 10,
        UpdateClosedRoute = 11,
        EditAccepted = 12,
        BeforeSave = 14,
        None = 15
    }
}
