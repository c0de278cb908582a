// Stand-in of the ERP client's UI API (SAPbouiCOM), not the real client: one plain in-process
// client a connection string, with its forms, items, menus and events, so that the add-on can run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public enum BoEventTypes { et_ITEM_PRESSED, et_FORM_LOAD, et_FORM_ACTIVATE }
    public enum BoAppEventTypes { aet_ShutDown }
    public enum BoFormMode { fm_OK_MODE, fm_FIND_MODE }

    public delegate void _IApplicationEvents_ItemEventEventHandler(string FormUID, ref ItemEvent pVal, out bool BubbleEvent);
    public delegate void _IApplicationEvents_AppEventEventHandler(BoAppEventTypes EventType);

    public class SboGuiApi
    {
        private static readonly Dictionary<string, Application> clients = new Dictionary<string, Application>();
        private Application application;

        public void Connect(string connectionString)
        {
            lock (clients)
            {
                if (!clients.TryGetValue(connectionString, out application))
                {
                    clients[connectionString] = application = new Application(connectionString);
                }
            }
        }

        public Application GetApplication() => application;
    }

    public class Application
    {
        private static readonly string[] toolbarMenus = { "1281", "1282", "1288", "1289", "1290", "1291" };
        // the client's own menus that open a form: the form type, then its items
        private static readonly Dictionary<string, string[]> formMenus = new Dictionary<string, string[]> { ["2330"] = new[] { "65309", "1", "8" } };

        internal Form activeForm;

        internal Application(string connectionString)
        {
            Forms = new Forms(this);
            Company = new Company(connectionString);
        }

        public Forms Forms { get; }
        public Company Company { get; }
        public event _IApplicationEvents_ItemEventEventHandler ItemEvent;
        public event _IApplicationEvents_AppEventEventHandler AppEvent;

        /// <summary>The host's view: an add-on listens to this client.</summary>
        public bool AddOnConnected => ItemEvent != null;

        public void ActivateMenuItem(string MenuUID)
        {
            if (activeForm != null && activeForm.disabledMenus.Contains(MenuUID))
            {
                throw new InvalidOperationException("Menu " + MenuUID + " is disabled on form " + activeForm.UniqueID);
            }
            if (formMenus.TryGetValue(MenuUID, out string[] form))
            {
                Forms.Add(form[0], form.Skip(1));
            }
            else if (MenuUID == "1281" && activeForm != null)
            {
                activeForm.Mode = BoFormMode.fm_FIND_MODE;
            }
            else if (!toolbarMenus.Contains(MenuUID))
            {
                throw new InvalidOperationException("The client has no menu " + MenuUID);
            }
        }

        /// <summary>The host's view: the client closes and tells its add-ons.</summary>
        public void Close() => AppEvent?.Invoke(BoAppEventTypes.aet_ShutDown);

        internal void RaiseItemEvent(Form form, BoEventTypes eventType, string itemUID)
        {
            ItemEvent pVal = new ItemEvent { EventType = eventType, FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUID };
            // Raises each event once with BeforeAction false and discards BubbleEvent. The client
            // raises many events in a before-action pass, which a handler can cancel by setting
            // BubbleEvent false, and then an after-action pass.
            ItemEvent?.Invoke(form.UniqueID, ref pVal, out bool bubbleEvent);
        }
    }

    public class Company
    {
        private readonly string connectionString;
        private SAPbobsCOM.Company diCompany;

        internal Company(string connectionString) => this.connectionString = connectionString;

        public object GetDICompany() => diCompany ??= new SAPbobsCOM.Company(connectionString);
    }

    public class Forms : IEnumerable
    {
        private readonly Application application;
        private readonly List<Form> forms = new List<Form>();

        internal Forms(Application application) => this.application = application;

        /// <summary>A new hidden form, made active; the client raises its FORM_LOAD.</summary>
        public Form Add(string FormType) => Add(FormType, Enumerable.Empty<string>());

        internal Form Add(string formType, IEnumerable<string> itemUIDs)
        {
            Form form = new Form(application, "F_" + (forms.Count + 1), formType, forms.Count(f => f.TypeEx == formType) + 1, itemUIDs);
            forms.Add(form);
            application.activeForm = form;
            application.RaiseItemEvent(form, BoEventTypes.et_FORM_LOAD, "");
            return form;
        }

        public Form Item(object Index) => forms.First(f => f.UniqueID == (string)Index);

        public Form GetFormByTypeAndCount(int Type, int TypeCount) => forms.First(f => f.TypeEx == Type.ToString() && f.TypeCount == TypeCount);

        public IEnumerator GetEnumerator() => forms.GetEnumerator();
    }

    public class Form
    {
        private readonly Application application;
        internal readonly HashSet<string> disabledMenus = new HashSet<string>();

        internal Form(Application application, string uniqueID, string typeEx, int typeCount, IEnumerable<string> itemUIDs)
        {
            this.application = application;
            UniqueID = uniqueID;
            TypeEx = typeEx;
            TypeCount = typeCount;
            Items = new Items(itemUIDs.ToDictionary(uid => uid, uid => new Item(application, this, uid)));
        }

        public string UniqueID { get; }
        public string TypeEx { get; }
        public int TypeCount { get; }
        public bool Visible { get; set; }
        public BoFormMode Mode { get; set; }
        public Items Items { get; }

        public void EnableMenu(string MenuUID, bool EnableFlag)
        {
            if (EnableFlag) disabledMenus.Remove(MenuUID);
            else disabledMenus.Add(MenuUID);
        }

        /// <summary>Makes the form active; the client raises its FORM_ACTIVATE.</summary>
        public void Select()
        {
            application.activeForm = this;
            application.RaiseItemEvent(this, BoEventTypes.et_FORM_ACTIVATE, "");
        }
    }

    public class Items
    {
        private readonly Dictionary<string, Item> items;

        internal Items(Dictionary<string, Item> items) => this.items = items;

        public Item Item(object Index) => items[(string)Index];
    }

    public class Item
    {
        private readonly Application application;
        private readonly Form form;
        private readonly string uniqueID;

        internal Item(Application application, Form form, string uniqueID)
        {
            this.application = application;
            this.form = form;
            this.uniqueID = uniqueID;
        }

        /// <summary>
        /// Every item's Specific is an EditText, unlike the client, which returns an object of the
        /// item's own kind, such as a button.
        /// </summary>
        public object Specific { get; } = new EditText();

        public void Click() => application.RaiseItemEvent(form, BoEventTypes.et_ITEM_PRESSED, uniqueID);
    }

    public class EditText
    {
        public string Value { get; set; } = "";
    }

    public class ItemEvent
    {
        public BoEventTypes EventType { get; internal set; }
        public bool BeforeAction { get; internal set; }
        public string FormUID { get; internal set; }
        public string FormTypeEx { get; internal set; }
        public string ItemUID { get; internal set; }
    }
}
