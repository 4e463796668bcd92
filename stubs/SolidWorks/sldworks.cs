// STAND-IN for SolidWorks.Interop.sldworks: only the members that the add-ins call.
// StandInSldWorks and the classes beside it implement them.
namespace SolidWorks.Interop.sldworks
{
    public interface ISldWorks
    {
        object ActiveDoc { get; }
        int SendMsgToUser2(string Message, int Icon, int Buttons);
        object CreatePropertyManagerPage(string Title, int Options, object Handler, ref int Errors);
        ICommandManager GetCommandManager(int Cookie);
        bool SetAddinCallbackInfo(int ModuleHandle, object AddinCallbacks, int Cookie);
    }

    public interface ModelDoc2
    {
        int GetType();
        FeatureManager FeatureManager { get; }
        object ActiveView { get; }
        ModelDocExtension Extension { get; }
        void ClearSelection2(bool All);
        void ViewZoomtofit2();
    }

    public interface AssemblyDoc
    {
        object GetComponents(bool ToplevelOnly);
        object AddComponents3(object Names, object Transforms, object CoordinateSystemNames);
    }

    public interface Component2
    {
        string Name2 { get; }
        bool Select4(bool Append, object Data, bool ShowPopup);
    }

    public interface FeatureManager
    {
        bool EnableFeatureTree { get; set; }
    }

    public interface IModelView
    {
        bool EnableGraphicsUpdate { get; set; }
    }

    public interface ModelDocExtension
    {
        bool DeleteSelection2(int Options);
    }

    public interface IPropertyManagerPage2
    {
        object AddGroupBox(int Id, string Caption, int Options);
        int Show2(int Options);
        void Close(bool Okay);
    }

    public interface IPropertyManagerPageGroup
    {
        object AddControl2(int Id, short ControlType, string Caption, short LeftAlign, int Options, string Tip);
    }

    public interface IPropertyManagerPageCombobox
    {
        short CurrentSelection { get; set; }
        int Style { get; set; }
        short AddItems(object Texts);
        void Clear();
    }

    public interface IPropertyManagerPageNumberbox
    {
        double Value { get; set; }
        bool SetRange2(int Units, double Minimum, double Maximum, bool Inclusive, double Increment, double FastIncrement, double SlowIncrement);
    }

    public interface IPropertyManagerPageTextbox
    {
        string Text { get; set; }
        int Style { get; set; }
    }

    public interface IPropertyManagerPageButton
    {
        string Caption { get; set; }
    }

    /// <summary>
    /// Empty in this stub, unlike the SolidWorks interface, which has members of its own.
    /// </summary>
    public interface IPropertyManagerPageLabel
    {
    }

    public interface ICommandManager
    {
        CommandGroup CreateCommandGroup2(int UserID, string Title, string ToolTip, string Hint, int Position, bool IgnorePreviousVersion, ref int Errors);
        CommandTab AddCommandTab(int Type, string Name);
        bool RemoveCommandGroup(int UserID);
    }

    public interface CommandGroup
    {
        int AddCommandItem2(string Name, int Position, string HintString, string ToolTip, int ImageListIndex, string CallbackFunction, string EnableMethod, int UserID, int MenuTBOption);
        int get_CommandID(int Index);
        bool Activate();
    }

    public interface CommandTab
    {
        CommandTabBox AddCommandTabBox();
    }

    public interface CommandTabBox
    {
        bool AddCommands(object CommandIDs, object TextType);
    }
}
