/*
 * A modal dialog edits an XDataSource through three tabs, one for each kind of source: a table or
 * view from a chosen data source with a filter grid, a stored procedure with a parameter grid, or
 * an ESB object with a parameter grid. The constructor fills every combo box from
 * DesigntimeCommunication lookups and attaches each FilterGrid to the incoming value. It then
 * picks the starting tab, and only after that subscribes the change handlers. Changing a data
 * source combo reloads the dependent list and clears its grid. Changing a table, procedure or ESB
 * combo reattaches the grid only when the name differs, ignoring case. Reading Value builds a
 * fresh XDataSource from whichever tab is selected at that moment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BPM;
using BPM.Client;
using BPM.Resources;

namespace XFormDesigner.Framework.UserInterface
{
	/// <summary>
	/// XDataSourceDlg 的摘要说明。
	/// </summary>
	public class XDataSourceDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button		_btnCancel;
		private System.Windows.Forms.Button		_btnOK;
		private System.Windows.Forms.ComboBox	_cmbTable;
		private System.Windows.Forms.Label		_labTable;
		private FilterGrid _gridTableFilter;
		private System.Windows.Forms.Label		_labFilter;

		/// <summary>
		/// Server identity passed to every lookup and grid attach; it is kept so the event handlers
		/// can query the server after construction.
		/// </summary>
		protected BPM.IXFormDesignerWebServerIdentity	_iWebServerIdentity;

		private System.Windows.Forms.ComboBox _cmbDS;
		private System.Windows.Forms.Label _labDS;
		private System.Windows.Forms.TabControl _tabMain;
		private System.Windows.Forms.TabPage _tabTable;
		private System.Windows.Forms.TabPage _tabProcedure;
		private System.Windows.Forms.TabPage _tabESB;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel2;
		private FilterGrid _gridProcedureParams;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.ComboBox _cmbProcedureDataSource;
		private System.Windows.Forms.Label _labProcedureDataSource;
		private System.Windows.Forms.Label _labProcedureParams;
		private System.Windows.Forms.ComboBox _cmbProcedure;
		private System.Windows.Forms.Label _labProcedure;
		private FilterGrid _gridESBParams;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Label _labESBParams;
		private System.Windows.Forms.ComboBox _cmbESB;
		private System.Windows.Forms.Label _labESB;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// The cache flag sits outside the tabs, so Value copies it whichever tab is selected.
		/// </summary>
		private System.Windows.Forms.CheckBox _chkPreventCache;

		public XDataSourceDlg(BPM.IXFormDesignerWebServerIdentity iWebServerIdentity, XDataSource value)
		{
			_iWebServerIdentity = iWebServerIdentity;

			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			UIStrings strTable = new UIStrings();
			this.Text = strTable["XFormDesigner.XDataSourceDlg.Caption"];
			_labTable.Text = strTable["XFormDesigner.XDataSourceDlg.SelTable"];
			_labDS.Text = strTable["XFormDesigner.XDataSourceDlg.DataSource"];
			_labFilter.Text = strTable["XFormDesigner.XDataSourceDlg.Filter"];	
			_btnOK.Text = strTable["Dialog.Button.OK"];
			_btnCancel.Text = strTable["Dialog.Button.Cancel"];
			_tabTable.Text = strTable["XFormDesigner.XDataSourceDlg.Tab.Table"];
			_tabProcedure.Text = strTable["XFormDesigner.XDataSourceDlg.Tab.Procedure"];
			_tabESB.Text = strTable["XFormDesigner.XDataSourceDlg.Tab.ESB"];
			_labProcedureParams.Text = strTable["XFormDesigner.XDataSourceDlg.Procedure.Params"];
			_labProcedure.Text = strTable["XFormDesigner.XDataSourceDlg.Procedure.Procedure"];
			_labESBParams.Text = strTable["XFormDesigner.XDataSourceDlg.ESB.Params"];
			_labESB.Text = strTable["XFormDesigner.XDataSourceDlg.ESB.Object"];
			_chkPreventCache.Text = strTable["XFormDesigner.XDataSourceDlg.DisableCache"];
			// Any failing lookup below is reported and ends the block, leaving the later combos
			// and grids unfilled; the tab selection and handler wiring after the catch still run.
			try
			{
				BPMObjectNameCollection	dsNames = DesigntimeCommunication.GetDataSourceNames(iWebServerIdentity);
				// Tables, views and procedures are all listed for value.DataSource, the same name
				// later shown in both data source combos.
				BPMObjectNameCollection tables = DesigntimeCommunication.GetTables(iWebServerIdentity, value.DataSource);
				BPMObjectNameCollection views = DesigntimeCommunication.GetViews(iWebServerIdentity, value.DataSource);
				BPMObjectNameCollection procedures = DesigntimeCommunication.GetProcedures(iWebServerIdentity, value.DataSource);
				BPMObjectNameCollection esbObjects = DesigntimeCommunication.GetESBObjects(iWebServerIdentity);

                _chkPreventCache.Checked = value.PreventCache;

				foreach(string dsName in dsNames)
				{
					_cmbDS.Items.Add(dsName);
				}

				foreach(string table in tables)
				{
					_cmbTable.Items.Add(table);
				}
				// Views are appended after tables in one list, so the table tab treats a view
				// exactly like a table.
				foreach(string view in views)
				{
					_cmbTable.Items.Add(view);
				}				
				_cmbDS.Text		 = value.DataSource;
				_cmbTable.Text	 = value.TableName;

				_gridTableFilter.ShowOpByDefault	= true;

				_gridTableFilter.Init(iWebServerIdentity);
				_gridTableFilter.DataSourceName = value.DataSource;
				// The stored filter string is parsed into a table that seeds the grid's rows for
				// the chosen table.
				_gridTableFilter.AttachTable(_iWebServerIdentity, value.TableName, _gridTableFilter.TableFromFilterString(value.Filter));

				//存储过程
				foreach(string dsName in dsNames)
				{
					_cmbProcedureDataSource.Items.Add(dsName);
				}
				foreach(string procedure in procedures)
				{
					_cmbProcedure.Items.Add(procedure);
				}
				_cmbProcedureDataSource.Text	= value.DataSource;
				_cmbProcedure.Text				= value.ProcedureName;

				_gridProcedureParams.ShowOpByDefault	= false;
				_gridProcedureParams.Init(iWebServerIdentity);
				_gridProcedureParams.DataSourceName = value.DataSource;
				// The procedure and ESB grids are seeded from the same value.Filter, also parsed
				// through the table grid; only the tab selected when Value is read sends its
				// filter back.
				_gridProcedureParams.AttachProcedure(_iWebServerIdentity, value.ProcedureName, _gridTableFilter.TableFromFilterString(value.Filter));

				//ESB
				foreach(string esbObject in esbObjects)
				{
					_cmbESB.Items.Add(esbObject);
				}

				_gridESBParams.ShowOpByDefault	= false;
				_gridESBParams.Init(iWebServerIdentity);
				_cmbESB.Text				= value.ESB;
				_gridESBParams.AttachESB(_iWebServerIdentity, value.ESB, _gridTableFilter.TableFromFilterString(value.Filter));
				
			}
			catch(Exception e)
			{
				BPMException.Report(e);
			}

			// Starting tab precedence: ESB first, then procedure, then table. For example, a value
			// with both ProcedureName and ESB set opens on the ESB tab.
			if(!string.IsNullOrEmpty(value.ESB))
			{
				_tabMain.SelectedTab = _tabESB;
			}
			else if(!string.IsNullOrEmpty(value.ProcedureName))
			{
				_tabMain.SelectedTab = _tabProcedure;
			}
			else
			{
				_tabMain.SelectedTab = _tabTable;
			}


			// Subscribing only here keeps the Text assignments above from firing these handlers,
			// which would clear the grids or reattach them with a null filter and drop the loaded
			// rows.
			_cmbDS.SelectedIndexChanged		+= new EventHandler(_cmbDS_SelectedIndexChanged);
			_cmbTable.SelectedIndexChanged	+= new EventHandler(_cmbTable_SelectedIndexChanged);

			//procedure
			_cmbProcedureDataSource.SelectedIndexChanged	+= new EventHandler(_cmbProcedureDataSource_SelectedIndexChanged);
			_cmbProcedure.SelectedIndexChanged				+= new EventHandler(_cmbProcedure_SelectedIndexChanged);

			//esb
			_cmbESB.SelectedIndexChanged					+= new EventHandler(_cmbESB_SelectedIndexChanged);
		}

		private void _cmbDS_SelectedIndexChanged(object sender, EventArgs e)
		{
			string dsName = _cmbDS.Text.Trim();
			// The list is emptied before the server call, so a failed lookup leaves it empty, and
			// the grid is then left uncleared because Clear sits inside the try.
			_cmbTable.Items.Clear();
			_gridTableFilter.DataSourceName = dsName;

			try
			{
				BPMObjectNameCollection tables = DesigntimeCommunication.GetTables(_iWebServerIdentity, dsName);
				BPMObjectNameCollection views = DesigntimeCommunication.GetViews(_iWebServerIdentity, dsName);

				foreach(string table in tables)
				{
					_cmbTable.Items.Add(table);
				}
				foreach(string view in views)
				{
					_cmbTable.Items.Add(view);
				}

				_gridTableFilter.Clear();
			}
			catch(Exception ee)
			{
				BPMException.Report(ee);
			}
		}

		private void _cmbProcedureDataSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			string dsName = _cmbProcedureDataSource.Text.Trim();
			_cmbProcedure.Items.Clear();
			_gridProcedureParams.DataSourceName = dsName;

			try
			{
				BPMObjectNameCollection procedures = DesigntimeCommunication.GetProcedures(_iWebServerIdentity, dsName);

				foreach(string procedure in procedures)
				{
					_cmbProcedure.Items.Add(procedure);
				}

				_gridProcedureParams.Clear();
			}
			catch(Exception ee)
			{
				BPMException.Report(ee);
			}
		}

		private void _cmbTable_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if(!string.IsNullOrEmpty(_cmbTable.Text))
				{
					// The comparison ignores case, so picking "Orders" while the grid holds
					// "ORDERS" keeps the existing rows; any other name reattaches the grid with a
					// null filter, starting it empty. Empty text is skipped.
					if(string.Compare(_cmbTable.Text, _gridTableFilter.TableName, true) != 0)
					{
						_gridTableFilter.AttachTable(_iWebServerIdentity, _cmbTable.Text, null);
					}
				}
			}
			catch(Exception ee)
			{
				BPMException.Report(ee);
			}
		}

		private void _cmbProcedure_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if(!string.IsNullOrEmpty(_cmbProcedure.Text))
				{
					// Same rule as the table handler: reattach only on a case-insensitive name
					// change, discarding the current parameter rows.
					if(string.Compare(_cmbProcedure.Text, _gridProcedureParams.ProcedureName, true) != 0)
					{
						_gridProcedureParams.AttachProcedure(_iWebServerIdentity, _cmbProcedure.Text, null);
					}
				}
			}
			catch(Exception ee)
			{
				BPMException.Report(ee);
			}
		}

		private void _cmbESB_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if(!string.IsNullOrEmpty(_cmbESB.Text))
				{
					// The ESB grid follows the same rule, comparing against the ESB name it holds.
					if(string.Compare(_cmbESB.Text, _gridESBParams.ESB, true) != 0)
					{
						_gridESBParams.AttachESB(_iWebServerIdentity, _cmbESB.Text, null);
					}
				}
			}
			catch(Exception ee)
			{
				BPMException.Report(ee);
			}
		}

		/// <summary>
		/// Each read creates a new object. Only the fields of the selected tab are set, and the
		/// rest keep whatever XDataSource gives a new instance. The ESB branch sets no DataSource.
		/// </summary>
		public XDataSource Value
		{
			get
			{
				XDataSource value = new XDataSource();
                value.PreventCache = _chkPreventCache.Checked;
				if(_tabMain.SelectedTab == _tabTable)
				{
					value.DataSource	= _cmbDS.Text;
					// The name comes from the grid, not the combo, so it is the table last
					// attached; it differs from the combo text if that attach threw.
					value.TableName		= _gridTableFilter.TableName;
					value.Filter		= _gridTableFilter.FilterString;

					return value;
				}
				else if(_tabMain.SelectedTab == _tabProcedure)
				{
					value.DataSource	= _cmbProcedureDataSource.Text;
					// As with tables, the procedure name is taken from the grid's last successful
					// attach.
					value.ProcedureName	= _gridProcedureParams.ProcedureName;
					value.Filter		= _gridProcedureParams.FilterString;

					return value;
				}
				else
				{
					value.ESB			= _gridESBParams.ESB;
					value.Filter		= _gridESBParams.FilterString;

					return value;
				}
			}
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose; the base form disposes
			// its child controls either way.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			BPM.Client.FlowDataTable tableFilterTable = new BPM.Client.FlowDataTable();
			BPM.Client.FlowDataTable tableFilterFilter = new BPM.Client.FlowDataTable();
			BPM.Client.FlowDataTable procedureParamsTable = new BPM.Client.FlowDataTable();
			BPM.Client.FlowDataTable procedureParamsFilter = new BPM.Client.FlowDataTable();
			BPM.Client.FlowDataTable esbParamsTable = new BPM.Client.FlowDataTable();
			BPM.Client.FlowDataTable esbParamsFilter = new BPM.Client.FlowDataTable();
			_btnCancel = new System.Windows.Forms.Button();
			_btnOK = new System.Windows.Forms.Button();
			_cmbDS = new System.Windows.Forms.ComboBox();
			_labDS = new System.Windows.Forms.Label();
			_labFilter = new System.Windows.Forms.Label();
			_cmbTable = new System.Windows.Forms.ComboBox();
			_labTable = new System.Windows.Forms.Label();
			_tabMain = new System.Windows.Forms.TabControl();
			_tabTable = new System.Windows.Forms.TabPage();
			_gridTableFilter = new XFormDesigner.Framework.UserInterface.FilterGrid();
			panel2 = new System.Windows.Forms.Panel();
			_tabProcedure = new System.Windows.Forms.TabPage();
			_gridProcedureParams = new XFormDesigner.Framework.UserInterface.FilterGrid();
			panel3 = new System.Windows.Forms.Panel();
			_cmbProcedureDataSource = new System.Windows.Forms.ComboBox();
			_labProcedureDataSource = new System.Windows.Forms.Label();
			_labProcedureParams = new System.Windows.Forms.Label();
			_cmbProcedure = new System.Windows.Forms.ComboBox();
			_labProcedure = new System.Windows.Forms.Label();
			_tabESB = new System.Windows.Forms.TabPage();
			_gridESBParams = new XFormDesigner.Framework.UserInterface.FilterGrid();
			panel5 = new System.Windows.Forms.Panel();
			_labESBParams = new System.Windows.Forms.Label();
			_cmbESB = new System.Windows.Forms.ComboBox();
			_labESB = new System.Windows.Forms.Label();
			panel4 = new System.Windows.Forms.Panel();
			_chkPreventCache = new System.Windows.Forms.CheckBox();

			_tabMain.SuspendLayout();
			_tabTable.SuspendLayout();
			panel2.SuspendLayout();
			_tabProcedure.SuspendLayout();
			panel3.SuspendLayout();
			_tabESB.SuspendLayout();
			panel5.SuspendLayout();
			panel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_gridTableFilter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_gridProcedureParams)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_gridESBParams)).BeginInit();
			this.SuspendLayout();
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(596, 9);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(75, 23);
			this._btnCancel.TabIndex = 1;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			// 
			// _btnOK
			// 
			this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOK.Location = new System.Drawing.Point(515, 9);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(75, 23);
			this._btnOK.TabIndex = 0;
			this._btnOK.Text = "OK";
			this._btnOK.UseVisualStyleBackColor = true;
			// 
			// _cmbDS
			// 
			this._cmbDS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._cmbDS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbDS.FormattingEnabled = true;
			this._cmbDS.Location = new System.Drawing.Point(542, 0);
			this._cmbDS.MaxDropDownItems = 16;
			this._cmbDS.Name = "_cmbDS";
			this._cmbDS.Size = new System.Drawing.Size(97, 21);
			this._cmbDS.TabIndex = 8;
			// 
			// _labDS
			// 
			this._labDS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._labDS.Location = new System.Drawing.Point(458, 4);
			this._labDS.Name = "_labDS";
			this._labDS.Size = new System.Drawing.Size(82, 13);
			this._labDS.TabIndex = 7;
			this._labDS.Text = "Data Source";
			this._labDS.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _labFilter
			// 
			this._labFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._labFilter.Location = new System.Drawing.Point(-2, 25);
			this._labFilter.Name = "_labFilter";
			this._labFilter.Size = new System.Drawing.Size(437, 13);
			this._labFilter.TabIndex = 6;
			this._labFilter.Text = "Filter:";
			// 
			// _cmbTable
			// 
			this._cmbTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbTable.FormattingEnabled = true;
			this._cmbTable.Location = new System.Drawing.Point(85, 0);
			this._cmbTable.MaxDropDownItems = 20;
			this._cmbTable.Name = "_cmbTable";
			this._cmbTable.Size = new System.Drawing.Size(194, 21);
			this._cmbTable.TabIndex = 1;
			//
			// _labTable
			//
			this._labTable.Location = new System.Drawing.Point(-2, 4);
			this._labTable.Name = "_labTable";
			this._labTable.Size = new System.Drawing.Size(80, 13);
			this._labTable.TabIndex = 0;
			this._labTable.Text = "Table";
			// 
			// _tabMain
			// 
			this._tabMain.Controls.Add(this._tabTable);
			this._tabMain.Controls.Add(this._tabProcedure);
			this._tabMain.Controls.Add(this._tabESB);
			this._tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tabMain.Location = new System.Drawing.Point(10, 10);
			this._tabMain.Name = "_tabMain";
			this._tabMain.SelectedIndex = 0;
			this._tabMain.Size = new System.Drawing.Size(671, 341);
			this._tabMain.TabIndex = 3;
			// 
			// _tabTable
			// 
			this._tabTable.Controls.Add(this._gridTableFilter);
			this._tabTable.Controls.Add(this.panel2);
			this._tabTable.Location = new System.Drawing.Point(4, 22);
			this._tabTable.Name = "_tabTable";
			this._tabTable.Padding = new System.Windows.Forms.Padding(12);
			this._tabTable.Size = new System.Drawing.Size(663, 315);
			this._tabTable.TabIndex = 0;
			this._tabTable.Text = "Table/View";
			this._tabTable.UseVisualStyleBackColor = true;
			// 
			// _gridTableFilter
			// 
			this._gridTableFilter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._gridTableFilter.DataSourceName = null;
			this._gridTableFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gridTableFilter.ESB = null;
            this._gridTableFilter.Location = new System.Drawing.Point(12, 54);
			this._gridTableFilter.Name = "_gridTableFilter";
			this._gridTableFilter.ProcedureName = null;
			this._gridTableFilter.RowTemplate.Height = 23;
			this._gridTableFilter.Size = new System.Drawing.Size(639, 249);
			this._gridTableFilter.TabIndex = 0;
			tableFilterTable.AllowAddRecord = true;
			tableFilterTable.CKeyName = null;
			tableFilterTable.CKeyValue = null;
			tableFilterTable.CreateRecordType = CreateRecordType.Create;
			tableFilterTable.DataSourceName = "Default";
			tableFilterFilter.AllowAddRecord = true;
			tableFilterFilter.CKeyName = null;
			tableFilterFilter.CKeyValue = null;
			tableFilterFilter.CreateRecordType = CreateRecordType.Create;
			tableFilterFilter.DataSourceName = "Default";
			tableFilterFilter.Filter = null;
			tableFilterFilter.IsRepeatableTable = false;
			tableFilterFilter.MapTo = "";
			tableFilterFilter.State = BPM.BPMObjectState.Changed;
			tableFilterFilter.TableName = "";
			tableFilterTable.Filter = tableFilterFilter;
			tableFilterTable.IsRepeatableTable = false;
			tableFilterTable.MapTo = "";
			tableFilterTable.State = BPM.BPMObjectState.Changed;
			tableFilterTable.TableName = "";
			this._gridTableFilter.Table = tableFilterTable;
			this._gridTableFilter.TableName = null;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this._cmbDS);
			this.panel2.Controls.Add(this._labDS);
			this.panel2.Controls.Add(this._labFilter);
			this.panel2.Controls.Add(this._cmbTable);
			this.panel2.Controls.Add(this._labTable);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(12, 12);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(639, 42);
			this.panel2.TabIndex = 1;
			// 
			// _tabProcedure
			// 
			this._tabProcedure.Controls.Add(this._gridProcedureParams);
			this._tabProcedure.Controls.Add(this.panel3);
			this._tabProcedure.Location = new System.Drawing.Point(4, 22);
			this._tabProcedure.Name = "_tabProcedure";
			this._tabProcedure.Padding = new System.Windows.Forms.Padding(12);
			this._tabProcedure.Size = new System.Drawing.Size(663, 315);
			this._tabProcedure.TabIndex = 1;
			this._tabProcedure.Text = "Procedure";
			this._tabProcedure.UseVisualStyleBackColor = true;
			// 
			// _gridProcedureParams
			// 
			this._gridProcedureParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._gridProcedureParams.DataSourceName = null;
			this._gridProcedureParams.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gridProcedureParams.ESB = null;
			this._gridProcedureParams.Location = new System.Drawing.Point(12, 54);
			this._gridProcedureParams.Name = "_gridProcedureParams";
			this._gridProcedureParams.ProcedureName = null;
			this._gridProcedureParams.RowTemplate.Height = 23;
			this._gridProcedureParams.Size = new System.Drawing.Size(639, 249);
			this._gridProcedureParams.TabIndex = 3;
			procedureParamsTable.AllowAddRecord = true;
			procedureParamsTable.CKeyName = null;
			procedureParamsTable.CKeyValue = null;
			procedureParamsTable.CreateRecordType = CreateRecordType.Create;
			procedureParamsTable.DataSourceName = "Default";
			procedureParamsFilter.AllowAddRecord = true;
			procedureParamsFilter.CKeyName = null;
			procedureParamsFilter.CKeyValue = null;
			procedureParamsFilter.CreateRecordType = CreateRecordType.Create;
			procedureParamsFilter.DataSourceName = "Default";
			procedureParamsFilter.Filter = null;
			procedureParamsFilter.IsRepeatableTable = false;
			procedureParamsFilter.MapTo = "";
			procedureParamsFilter.State = BPM.BPMObjectState.Changed;
			procedureParamsFilter.TableName = "";
			procedureParamsTable.Filter = procedureParamsFilter;
			procedureParamsTable.IsRepeatableTable = false;
			procedureParamsTable.MapTo = "";
			procedureParamsTable.State = BPM.BPMObjectState.Changed;
			procedureParamsTable.TableName = "";
			this._gridProcedureParams.Table = procedureParamsTable;
			this._gridProcedureParams.TableName = null;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this._cmbProcedureDataSource);
			this.panel3.Controls.Add(this._labProcedureDataSource);
			this.panel3.Controls.Add(this._labProcedureParams);
			this.panel3.Controls.Add(this._cmbProcedure);
			this.panel3.Controls.Add(this._labProcedure);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(12, 12);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(639, 42);
			this.panel3.TabIndex = 2;
			// 
			// _cmbProcedureDataSource
			// 
			this._cmbProcedureDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._cmbProcedureDataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbProcedureDataSource.FormattingEnabled = true;
			this._cmbProcedureDataSource.Location = new System.Drawing.Point(542, 0);
			this._cmbProcedureDataSource.Name = "_cmbProcedureDataSource";
			this._cmbProcedureDataSource.Size = new System.Drawing.Size(97, 21);
			this._cmbProcedureDataSource.TabIndex = 8;
			// 
			// _labProcedureDataSource
			// 
			this._labProcedureDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._labProcedureDataSource.Location = new System.Drawing.Point(458, 4);
			this._labProcedureDataSource.Name = "_labProcedureDataSource";
			this._labProcedureDataSource.Size = new System.Drawing.Size(82, 13);
			this._labProcedureDataSource.TabIndex = 7;
			this._labProcedureDataSource.Text = "Data Source";
			this._labProcedureDataSource.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _labProcedureParams
			// 
			this._labProcedureParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._labProcedureParams.Location = new System.Drawing.Point(-2, 25);
			this._labProcedureParams.Name = "_labProcedureParams";
			this._labProcedureParams.Size = new System.Drawing.Size(437, 13);
			this._labProcedureParams.TabIndex = 6;
			this._labProcedureParams.Text = "Params:";
			// 
			// _cmbProcedure
			// 
			this._cmbProcedure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbProcedure.FormattingEnabled = true;
			this._cmbProcedure.Location = new System.Drawing.Point(85, 0);
			this._cmbProcedure.Name = "_cmbProcedure";
			this._cmbProcedure.Size = new System.Drawing.Size(194, 21);
			this._cmbProcedure.TabIndex = 1;
			// 
			// _labProcedure
			// 
			this._labProcedure.Location = new System.Drawing.Point(-2, 4);
			this._labProcedure.Name = "_labProcedure";
			this._labProcedure.Size = new System.Drawing.Size(80, 13);
			this._labProcedure.TabIndex = 0;
			this._labProcedure.Text = "Procedure";
			// 
			// _tabESB
			// 
			this._tabESB.Controls.Add(this._gridESBParams);
			this._tabESB.Controls.Add(this.panel5);
			this._tabESB.Location = new System.Drawing.Point(4, 22);
			this._tabESB.Name = "_tabESB";
			this._tabESB.Padding = new System.Windows.Forms.Padding(12);
			this._tabESB.Size = new System.Drawing.Size(663, 315);
			this._tabESB.TabIndex = 2;
			this._tabESB.Text = "ESB";
			this._tabESB.UseVisualStyleBackColor = true;
			// 
			// _gridESBParams
			// 
			this._gridESBParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._gridESBParams.DataSourceName = null;
			this._gridESBParams.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gridESBParams.ESB = null;
			this._gridESBParams.Location = new System.Drawing.Point(12, 54);
			this._gridESBParams.Name = "_gridESBParams";
			this._gridESBParams.ProcedureName = null;
			this._gridESBParams.RowTemplate.Height = 23;
			this._gridESBParams.Size = new System.Drawing.Size(639, 249);
			this._gridESBParams.TabIndex = 4;
			esbParamsTable.AllowAddRecord = true;
			esbParamsTable.CKeyName = null;
			esbParamsTable.CKeyValue = null;
			esbParamsTable.CreateRecordType = CreateRecordType.Create;
			esbParamsTable.DataSourceName = "Default";
			esbParamsFilter.AllowAddRecord = true;
			esbParamsFilter.CKeyName = null;
			esbParamsFilter.CKeyValue = null;
			esbParamsFilter.CreateRecordType = CreateRecordType.Create;
			esbParamsFilter.DataSourceName = "Default";
			esbParamsFilter.Filter = null;
			esbParamsFilter.IsRepeatableTable = false;
			esbParamsFilter.MapTo = "";
			esbParamsFilter.State = BPM.BPMObjectState.Changed;
			esbParamsFilter.TableName = "";
			esbParamsTable.Filter = esbParamsFilter;
			esbParamsTable.IsRepeatableTable = false;
			esbParamsTable.MapTo = "";
			esbParamsTable.State = BPM.BPMObjectState.Changed;
			esbParamsTable.TableName = "";
			this._gridESBParams.Table = esbParamsTable;
			this._gridESBParams.TableName = null;
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this._labESBParams);
			this.panel5.Controls.Add(this._cmbESB);
			this.panel5.Controls.Add(this._labESB);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel5.Location = new System.Drawing.Point(12, 12);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(639, 42);
			this.panel5.TabIndex = 3;
			// 
			// _labESBParams
			// 
			this._labESBParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._labESBParams.Location = new System.Drawing.Point(-2, 25);
			this._labESBParams.Name = "_labESBParams";
			this._labESBParams.Size = new System.Drawing.Size(437, 13);
			this._labESBParams.TabIndex = 6;
			this._labESBParams.Text = "Params:";
			// 
			// _cmbESB
			// 
			this._cmbESB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbESB.FormattingEnabled = true;
			this._cmbESB.Location = new System.Drawing.Point(85, 0);
			this._cmbESB.Name = "_cmbESB";
			this._cmbESB.Size = new System.Drawing.Size(194, 21);
			this._cmbESB.TabIndex = 1;
			// 
			// _labESB
			// 
			this._labESB.Location = new System.Drawing.Point(-2, 4);
			this._labESB.Name = "_labESB";
			this._labESB.Size = new System.Drawing.Size(80, 13);
			this._labESB.TabIndex = 0;
			this._labESB.Text = "ESB Object";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this._chkPreventCache);
			this.panel4.Controls.Add(this._btnCancel);
			this.panel4.Controls.Add(this._btnOK);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel4.Location = new System.Drawing.Point(10, 351);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(671, 32);
			this.panel4.TabIndex = 4;
			// 
			// _chkPreventCache
			// 
			this._chkPreventCache.AutoSize = true;
			this._chkPreventCache.Location = new System.Drawing.Point(0, 12);
			this._chkPreventCache.Name = "_chkPreventCache";
			this._chkPreventCache.Size = new System.Drawing.Size(93, 17);
			this._chkPreventCache.TabIndex = 2;
			this._chkPreventCache.Text = "Disable Cache";
			this._chkPreventCache.UseVisualStyleBackColor = true;
			// 
			// XDataSourceDlg
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(691, 391);
			this.Controls.Add(this._tabMain);
			this.Controls.Add(this.panel4);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MinimizeBox = false;
			this.Name = "XDataSourceDlg";
			this.Padding = new System.Windows.Forms.Padding(10, 10, 10, 8);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Data Source Setting";
			this._tabMain.ResumeLayout(false);
			this._tabTable.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this._tabProcedure.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this._tabESB.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(_gridTableFilter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_gridProcedureParams)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_gridESBParams)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
