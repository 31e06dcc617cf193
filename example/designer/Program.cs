// The designer's part of the editors: a property grid showing one form control, with the services
// its editors ask for. Usage: Designer.exe [ControlType] [WebsiteRootUrl]
//   ControlType     a class of XFormDesigner.Framework.Web.UI, default XDropDownList
//   WebsiteRootUrl  root of the workflow web server, default http://127.0.0.1:8765/
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BPM;
using XFormDesigner.Framework.Web.UI;

namespace XFormDesigner.Example.Designer
{
    /// <summary>
    /// The site of the control and the grid. It serves IXFormDesignerWebServerIdentity and
    /// IUIService; the grid adds IWindowsFormsEditorService. Mono's grid asks the selected
    /// component's site for an IServiceContainer, .NET's asks the grid's site for each service,
    /// so both are sited and the site is a ServiceContainer.
    /// </summary>
    internal class Program : ServiceContainer, ISite, IXFormDesignerWebServerIdentity, IUIService
    {
        private readonly Form _form;

        private Program(Form form, IComponent component, string websiteRootUrl)
        {
            _form = form;
            Component = component;
            WebsiteRootUrl = websiteRootUrl;
            AddService(typeof(IXFormDesignerWebServerIdentity), this);
            AddService(typeof(IUIService), this);
        }

        [STAThread]
        private static void Main(string[] args)
        {
            string typeName = args.Length > 0 ? args[0] : "XDropDownList";
            string websiteRootUrl = args.Length > 1 ? args[1] : "http://127.0.0.1:8765/";
            Type type = typeof(XDropDownList).Assembly.GetType("XFormDesigner.Framework.Web.UI." + typeName, true);
            System.Web.UI.Control control = (System.Web.UI.Control)Activator.CreateInstance(type);
            control.ID = typeName + "1";

            Application.EnableVisualStyles();
            Form form = new Form { Text = typeName + " - " + websiteRootUrl, ClientSize = new Size(420, 640), StartPosition = FormStartPosition.CenterScreen };
            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };
            form.Controls.Add(grid);

            Program site = new Program(form, control, websiteRootUrl);
            control.Site = site;
            grid.Site = site;
            grid.SelectedObject = control;
            Application.Run(form);
        }

        #region IXFormDesignerWebServerIdentity

        public string WebsiteRootUrl { get; private set; }

        /// <summary>The login cookie; the stand-in server needs none.</summary>
        public string RequestState { get { return ""; } }

        #endregion

        #region ISite

        public IComponent Component { get; private set; }
        public IContainer Container { get { return null; } }
        public bool DesignMode { get { return false; } }
        public string Name { get { return ((System.Web.UI.Control)Component).ID; } set { } }

        #endregion

        #region IUIService

        public DialogResult ShowDialog(Form form) { return form.ShowDialog(_form); }
        public IWin32Window GetDialogOwnerWindow() { return _form; }
        public void ShowError(string message) { MessageBox.Show(_form, message, _form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        public void ShowError(Exception ex) { ShowError(ex.Message); }
        public void ShowError(Exception ex, string message) { ShowError(message + Environment.NewLine + ex.Message); }
        public void ShowMessage(string message) { MessageBox.Show(_form, message, _form.Text); }
        public void ShowMessage(string message, string caption) { MessageBox.Show(_form, message, caption); }
        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons) { return MessageBox.Show(_form, message, caption, buttons); }
        public bool CanShowComponentEditor(object component) { return false; }
        public bool ShowComponentEditor(object component, IWin32Window parent) { return false; }
        public bool ShowToolWindow(Guid toolWindow) { return false; }
        public void SetUIDirty() { }
        public System.Collections.IDictionary Styles { get; } = new System.Collections.Hashtable { { "DialogFont", Control.DefaultFont } };

        #endregion
    }
}
