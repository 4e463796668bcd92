// STAND-IN for the SolidWorks application, which can't be had here: a plain host that keeps
// documents, PropertyManager pages and command groups so that the add-ins' code can run.
using System;
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.sldworks;

namespace SolidWorks.StandIn
{
    /// <summary>The stand-in SolidWorks application.</summary>
    public sealed class StandInSldWorks : ISldWorks
    {
        private readonly Dictionary<int, object> _callbacks = new Dictionary<int, object>();

        public object ActiveDoc { get; private set; }

        /// <summary>The page shown and not yet closed, or null.</summary>
        public StandInPage OpenPage { get; internal set; }

        /// <summary>The last message shown with SendMsgToUser2.</summary>
        public string LastMessage { get; private set; }

        /// <summary>What SendMsgToUser2 answers (a swMessageBoxResult_e value).</summary>
        public int MessageAnswer { get; set; }

        public Dictionary<int, StandInCommandManager> CommandManagers { get; } = new Dictionary<int, StandInCommandManager>();

        /// <summary>Opens a new empty assembly and makes it the active document.</summary>
        public StandInAssembly NewAssembly()
        {
            var assembly = new StandInAssembly();
            ActiveDoc = assembly;
            return assembly;
        }

        /// <summary>
        /// This prints to the console instead of showing a message box and ignores Icon and
        /// Buttons. It returns the preset MessageAnswer rather than the button a user would pick in
        /// SolidWorks.
        /// </summary>
        public int SendMsgToUser2(string Message, int Icon, int Buttons)
        {
            Console.WriteLine("[SolidWorks message] " + Message);
            LastMessage = Message;
            return MessageAnswer;
        }

        /// <summary>
        /// Errors is always set to 0 here, while SolidWorks reports failures to create the page
        /// through it.
        /// </summary>
        public object CreatePropertyManagerPage(string Title, int Options, object Handler, ref int Errors)
        {
            Errors = 0;
            return new StandInPage(this, Title, Options, (Interop.swpublished.IPropertyManagerPage2Handler9)Handler);
        }

        public ICommandManager GetCommandManager(int Cookie)
        {
            StandInCommandManager manager;
            if (!CommandManagers.TryGetValue(Cookie, out manager))
                CommandManagers[Cookie] = manager = new StandInCommandManager();
            return manager;
        }

        public bool SetAddinCallbackInfo(int ModuleHandle, object AddinCallbacks, int Cookie)
        {
            _callbacks[Cookie] = AddinCallbacks;
            return true;
        }

        /// <summary>
        /// Clicks the command with this callback: calls its enable method, if any, and when that
        /// gives non-zero calls the callback on its add-in's object. False when no such command is enabled.
        /// </summary>
        public bool RunCommand(string callback)
        {
            foreach (var cookie in CommandManagers.Keys)
            {
                var item = CommandManagers[cookie].Groups.SelectMany(g => g.Items).FirstOrDefault(i => i.Callback == callback);
                if (item == null)
                    continue;
                object target = _callbacks[cookie];
                if (!string.IsNullOrEmpty(item.EnableMethod) && (int)Call(target, item.EnableMethod) == 0)
                    return false;
                Call(target, callback);
                return true;
            }
            return false;
        }

        private static object Call(object target, string method)
        {
            try
            {
                return target.GetType().GetMethod(method).Invoke(target, null);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }

    /// <summary>One add-in's command groups and tabs.</summary>
    public sealed class StandInCommandManager : ICommandManager
    {
        private int _nextCommandId = 1;

        public List<StandInCommandGroup> Groups { get; } = new List<StandInCommandGroup>();
        public List<StandInCommandTab> Tabs { get; } = new List<StandInCommandTab>();

        /// <summary>
        /// Errors is always 0 here, whereas SolidWorks reports failures through it. ToolTip, Hint,
        /// Position and IgnorePreviousVersion are ignored.
        /// </summary>
        public CommandGroup CreateCommandGroup2(int UserID, string Title, string ToolTip, string Hint, int Position, bool IgnorePreviousVersion, ref int Errors)
        {
            Errors = 0;
            var group = new StandInCommandGroup(this, UserID, Title);
            Groups.Add(group);
            return group;
        }

        public CommandTab AddCommandTab(int Type, string Name)
        {
            var tab = new StandInCommandTab(Type, Name);
            Tabs.Add(tab);
            return tab;
        }

        /// <summary>Removes the group, its commands from the tabs, and the tabs left empty.</summary>
        public bool RemoveCommandGroup(int UserID)
        {
            var group = Groups.FirstOrDefault(g => g.UserID == UserID);
            if (group == null)
                return false;
            Groups.Remove(group);
            foreach (var tab in Tabs)
                tab.CommandIds.RemoveAll(id => group.Items.Any(i => i.Id == id));
            Tabs.RemoveAll(t => t.CommandIds.Count == 0);
            return true;
        }

        public StandInCommandItem FindCommand(int id)
        {
            return Groups.SelectMany(g => g.Items).FirstOrDefault(i => i.Id == id);
        }

        internal int NextCommandId()
        {
            return _nextCommandId++;
        }
    }

    public sealed class StandInCommandGroup : CommandGroup
    {
        private readonly StandInCommandManager _manager;

        internal StandInCommandGroup(StandInCommandManager manager, int userId, string title)
        {
            _manager = manager;
            UserID = userId;
            Title = title;
        }

        public int UserID { get; }
        public string Title { get; }
        public bool Active { get; private set; }
        public List<StandInCommandItem> Items { get; } = new List<StandInCommandItem>();

        public int AddCommandItem2(string Name, int Position, string HintString, string ToolTip, int ImageListIndex, string CallbackFunction, string EnableMethod, int UserID, int MenuTBOption)
        {
            Items.Add(new StandInCommandItem(_manager.NextCommandId(), Name, CallbackFunction, EnableMethod));
            return Items.Count - 1;
        }

        public int get_CommandID(int Index)
        {
            return Items[Index].Id;
        }

        /// <summary>
        /// This only sets the flag, while SolidWorks builds the group's menus and toolbars when it
        /// is activated.
        /// </summary>
        public bool Activate()
        {
            Active = true;
            return true;
        }
    }

    public sealed class StandInCommandItem
    {
        internal StandInCommandItem(int id, string name, string callback, string enableMethod)
        {
            Id = id;
            Name = name;
            Callback = callback;
            EnableMethod = enableMethod;
        }

        public int Id { get; }
        public string Name { get; }
        public string Callback { get; }
        public string EnableMethod { get; }
    }

    /// <summary>A command tab; it is its own single tab box.</summary>
    public sealed class StandInCommandTab : CommandTab, CommandTabBox
    {
        internal StandInCommandTab(int documentType, string title)
        {
            DocumentType = documentType;
            Title = title;
        }

        public int DocumentType { get; }
        public string Title { get; }
        public List<int> CommandIds { get; } = new List<int>();

        public CommandTabBox AddCommandTabBox()
        {
            return this;
        }

        /// <summary>
        /// TextType is ignored here, though SolidWorks uses it for how each command's text is shown
        /// on the tab.
        /// </summary>
        public bool AddCommands(object CommandIDs, object TextType)
        {
            CommandIds.AddRange((int[])CommandIDs);
            return true;
        }
    }
}
