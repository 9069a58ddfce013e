/*
 * A WPF window that fronts the cpanel control: its Add, Set and Get methods forward their
 * arguments unchanged to cpanel and return its result, so the window itself adds only showing,
 * closing and icon handling. A caller adds controls or a control source first, then calls one of
 * the four Show methods. Each Show method has cpanel build its controls before the window appears
 * and records in is_dialog whether the window is modal. OK asks cpanel to save and closes only
 * when that succeeds. Both OK and the Close button raise WinClosed, and cpanel's
 * SaveParametersChange is re-raised with the window as sender.
 */
using ConfigCreate.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ConfigCreate
{
	/// <summary>
	/// Interaction logic for ConfigWin.xaml
	/// </summary>
	public partial class ConfigWin : Window
	{
		/// <summary>
		/// Set by every Show method before the window opens; DialogResult is touched only when this
		/// is true, since WPF throws InvalidOperationException when DialogResult is set on a window
		/// not opened with ShowDialog.
		/// </summary>
		private bool is_dialog = false;
		/// <summary>
		/// Backing value for TitleWidth, starting at 120; only the TitleWidth setter writes it.
		/// </summary>
		private double title_width = 120;

		/// <summary>
		/// Raised whenever cpanel raises its own SaveParametersChange, carrying the same
		/// ParameterChange array but with this window as sender.
		/// </summary>
		public event EventHandler<ParameterChange[]> SaveParametersChange;
		/// <summary>
		/// Raised with true after OK saves successfully and with false from the Close button;
		/// closing by other means, such as the title bar, does not raise it.
		/// </summary>
		public event EventHandler<bool> WinClosed;
		public ConfigWin()
		{
			InitializeComponent();
			// Subscribing here lets listeners attach to the window without a reference to the
			// inner panel; ?.Invoke makes the relay a no-op while nobody is subscribed.
			cpanel.SaveParametersChange += (sender, e) => SaveParametersChange?.Invoke(this, e);
		}

		/// <summary>
		/// 是否创建安全副本(不安全的情况下都将更改到原始数据上)
		/// <para>如果超时将会自动当非安全副本处理</para>
		/// <para>BindingRoutePath在保存时写入原始数据,额外的配置写在路由下的配置项中</para>
		/// </summary>
		public bool SafeCopyInstance
		{
			// The value lives in cpanel, not in the window, so reading returns the panel's current
			// setting; each Show method also hands cpanel its own safe_copy_instance argument.
			get
			{
				return cpanel.SafeCopyInstance;
			}
			set
			{
				cpanel.SafeCopyInstance = value;
			}
		}

		/// <summary>
		/// 动态绑定数据集合,OK关闭时会回传,如果没有绑定数据,集合为empty,只有保存成功才会回传
		/// </summary>
		public DynamicBindingRoutePath[] DynamicBindings => cpanel.DynamicBindings;

		/// <summary>
		/// Setting stores the value and immediately passes it to cpanel.SetPanelTitleWidht; reading
		/// returns the stored value without asking the panel.
		/// </summary>
		public double TitleWidth
        {
			get => title_width;
			set
            {
				title_width = value;
				cpanel.SetPanelTitleWidht(title_width);
            }
        }

		/// <summary>
		/// Each Add method forwards every parameter to cpanel's method of the same name in the same
		/// order, so a new parameter must be added to both signatures and to the call. Every Add
		/// method except AddOrSetBindingPanel starts with header_name, group_name, binding_object
		/// and property_path, and all of them end with remark and save_config.
		/// </summary>
		public void AddTextBox(
			string header_name, 
			string group_name, 
			object binding_object, 
			string property_path,
			string title,
			string placeholder = null,
			int? text_lenght = null,
			bool show_clear_button = true,
			bool is_readonly = false,
			bool is_multiline = false,
			double height = 60,
			int? group_index = null, 
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddTextBox(header_name, group_name, binding_object, property_path, title, placeholder, text_lenght, show_clear_button, is_readonly, is_multiline, height, group_index, header_index, necessary, remark,save_config);
		}

		public void AddNumeric(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			string placeholder = null,
			int? decimal_places = null,
			double? increment = null,
			double? maximum = null,
			double? minimum = null,
			string value_format = null,
			bool show_clear_button = false,
			bool is_readonly = false,
			ValidationRule rule = null,
			int? group_index = null,
			int? header_index = null,
			bool necessary = false, 
			string remark = null,
			bool save_config = true)
		{
			// rule is a WPF ValidationRule handed on together with the numeric limits and format;
			// the window checks none of them itself.
			cpanel.AddNumeric(header_name, group_name, binding_object, property_path, title, placeholder, decimal_places, increment, maximum, minimum, value_format, show_clear_button, is_readonly, rule, group_index, header_index, necessary,remark,save_config);
		}

		public void AddToggleButton(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			string checked_txt = null,
			string unchecked_txt = null,
			int? group_index = null,
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddToggleButton(header_name, group_name, binding_object, property_path, title, checked_txt, unchecked_txt, group_index, header_index, necessary,remark,save_config);
		}

		public void AddPasswordBox(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			string placeholder = null,
			int? password_len = null,
			bool show_eye_button = true,
			bool show_clear_button = true,
			char? password_char = null,
			int? group_index = null,
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddPasswordBox(header_name, group_name, binding_object, property_path, title, placeholder, password_len, show_eye_button, show_clear_button, password_char, group_index, header_index, necessary,remark,save_config);
		}

		public void AddComboBox(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			Type item_type,
			List<ComboBoxData> tl,
			int? group_index = null,
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true)
		{
			// item_type and the tl list of ComboBoxData are passed on untouched; the window does
			// not check that they agree.
			cpanel.AddComboBox(header_name, group_name, binding_object, property_path, title, item_type, tl, group_index, header_index, necessary,remark,save_config);
		}

		public void AddDatePicker(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			
			int? group_index = null,
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddDatePicker(header_name, group_name, binding_object, property_path, title, group_index, header_index, necessary,remark,save_config);
		}

		public void AddDateTimePicker(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			string date_timeformat =null,
			int? group_index = null,
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddDateTimePicker(header_name, group_name, binding_object, property_path, title, date_timeformat,group_index, header_index, necessary,remark,save_config);
		}

		public void AddMultipleComboBox(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			Type item_type,
			List<ComboBoxData> tl,
			bool show_select_all_button=true,
			bool show_clear_button=true,
			int? group_index = null,
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true)
		{
			// Same as AddComboBox plus the two button flags, both true by default.
			cpanel.AddMultipleComboBox(header_name, group_name, binding_object, property_path, title, item_type, tl, show_select_all_button, show_clear_button, group_index, header_index, necessary,remark,save_config);
		}

		public void AddIpAddressTextBox(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			bool is_readonly = false,
			int? group_index = null,
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddIpAddressTextBox(header_name, group_name, binding_object, property_path, title, is_readonly, group_index, header_index, necessary,remark,save_config);
		}

		public void AddOpenFile(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			string dialog_title = null,
			string dialog_filter = null,
			bool is_multiselect = false,
			bool is_readonly = false,
			int? group_index = null,
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true
			)
		{
			cpanel.AddOpenFile(header_name, group_name, binding_object, property_path, title, dialog_title, dialog_filter, is_multiselect, is_readonly, group_index, header_index, necessary,remark,save_config);
		}

		public void AddSaveFile(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			string dialog_title = null,
			string dialog_filter = null,
			bool is_readonly = false,
			string default_ext = null,
			string initial_directory = null,
			int? group_index = null,
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true
			)
		{
			cpanel.AddSaveFile(header_name, group_name, binding_object, property_path, title, dialog_title, dialog_filter, is_readonly, default_ext, initial_directory, group_index, header_index, necessary,remark,save_config);
		}

		public void AddOpenFolder(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title,
			string dialog_description = null,
			bool show_new_folder_button = true,
			Environment.SpecialFolder root_folder = Environment.SpecialFolder.Desktop,
			bool is_readonly = false,
			int? group_index = null,
			int? header_index = null,
			bool necessary = false,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddOpenFolder(header_name, group_name, binding_object, property_path, title, dialog_description, show_new_folder_button, root_folder, is_readonly, group_index, header_index, necessary,remark,save_config);
		}


		/// <summary>
		/// Unlike the input controls it takes no title and no necessary flag; style_key, alignment,
		/// font and brushes go straight to cpanel.
		/// </summary>
		public void AddTextBlock(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string style_key = null,
			HorizontalAlignment horizontal_alignment = HorizontalAlignment.Left,
			double? font_size = null,
			Brush foreground = null,
			Brush background = null,
			string font_weight = null,
			string font_family = null,
			int? group_index = null,
			int? header_index = null,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddTextBlock(header_name, group_name, binding_object, property_path, style_key, horizontal_alignment, font_size, foreground, background, font_weight, font_family, group_index, header_index,remark,save_config);
		}

		/// <summary>
		/// title is optional here and, as with AddTextBlock, there is no necessary flag.
		/// </summary>
		public void AddCustomControl(
			string header_name,
			string group_name,
			object binding_object,
			string property_path,
			string title=null,
			int? group_index = null,
			int? header_index = null,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddCustomControl(header_name, group_name, binding_object, property_path, title, group_index, header_index,remark ,save_config);
		}
		/// <summary>
		/// The two overloads differ only in how binding data is supplied: this one passes a
		/// function of an object and a Model.GroupHeader that returns the list, the other passes a
		/// ready list. Unlike the other Add methods, necessary is a nullable bool and no
		/// binding_object is taken.
		/// </summary>
		public void AddOrSetBindingPanel(
			string header_name,
			string group_name,
			string property_path,
			string binding_route_path,
			Func<object, Model.GroupHeader, List<BindingData>> binding_data_func,
			bool default_binding = true,
			bool show_switch_button = true,
			string title = "未设置标题",
			int? group_index = null,
			int? header_index = null,
			bool? necessary = null,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddOrSetBindingPanel(header_name, group_name, property_path, binding_route_path, binding_data_func, default_binding, show_switch_button, title, group_index, header_index, necessary,remark,save_config);
		}
		/// <summary>
		/// Same call as the overload above, but with a fixed List&lt;BindingData&gt;.
		/// </summary>
		public void AddOrSetBindingPanel(
			string header_name,
			string group_name,
			string property_path,
			string binding_route_path,
			List<BindingData> binding_data,
			bool default_binding = true,
			bool show_switch_button = true,
			string title = "未设置标题",
			int? group_index = null,
			int? header_index = null,
			bool? necessary = null,
			string remark = null,
			bool save_config = true)
		{
			cpanel.AddOrSetBindingPanel(header_name, group_name, property_path, binding_route_path, binding_data, default_binding, show_switch_button, title, group_index, header_index, necessary,remark,save_config);
		}

		/// <summary>
		/// The role permission setters work at panel, group and header level, each defaulting to
		/// RolePermissionType.Invisible and returning cpanel's bool result unchanged.
		/// </summary>
		public bool SetRolePermissionPanel(string header_name, string group_name, string property_path, string role_name, RolePermissionType type = RolePermissionType.Invisible)
		{
			return cpanel.SetRolePermissionPanel(header_name, group_name, property_path, role_name, type);
		}

		public bool SetRolePermissionGroup(string header_name, string group_name, string role_name, RolePermissionType type = RolePermissionType.Invisible)
		{
			return cpanel.SetRolePermissionGroup(header_name, group_name, role_name, type);
		}

		public bool SetRolePermissionHeader(string header_name, string role_name, RolePermissionType type = RolePermissionType.Invisible)
		{
			return cpanel.SetRolePermissionHeader(header_name, role_name, type);
		}

		/// <summary>
		/// definition defaults to null and is passed through; the bool result comes straight from
		/// cpanel.
		/// </summary>
		public bool SetEditNotificationPanel(
			string header_name,
			string group_name,
			string property_path,
			string definition = null)
		{
			return cpanel.SetEditNotificationPanel(header_name, group_name, property_path, definition);
		}

		/// <summary>
		/// This overload names only binding_property_path, while the next also passes
		/// binding_header_name and binding_group_name; value and is_reversal are passed on as
		/// given.
		/// </summary>
		public bool SetVisibilityPanel(
				string header_name,
				string group_name,
				string property_path,
				string binding_property_path,
				object value,
				bool is_reversal = false)
		{
			return cpanel.SetVisibilityPanel(header_name, group_name, property_path, binding_property_path, value, is_reversal);
		}

		public bool SetVisibilityPanel(
				string header_name,
				string group_name,
				string property_path,
				string binding_header_name,
				string binding_group_name,
				string binding_property_path,
				object value,
				bool is_reversal = false)
		{
			return cpanel.SetVisibilityPanel(header_name, group_name, property_path, binding_header_name, binding_group_name,binding_property_path, value, is_reversal);
		}

		/// <summary>
		/// Group-level counterpart of SetVisibilityPanel, always naming the binding header and
		/// group explicitly.
		/// </summary>
		public bool SetVisibilityGroup(
				string header_name,
				string group_name,
				string binding_header_name,
				string binding_group_name,
				string binding_property_path,
				object value,
				bool is_reversal = false)
		{
			return cpanel.SetVisibilityGroup(header_name, group_name, binding_header_name, binding_group_name, binding_property_path, value, is_reversal);
		}

		/// <summary>
		/// The Func&lt;string&gt; is only handed to cpanel here; the window itself never calls it.
		/// </summary>
		public void AddSelfCheckFunc(Func<string> func)
		{
			cpanel.AddSelfCheckFunc(func);
		}

		/// <summary>
		/// group_width and group_height default to double.NaN, WPF's value for an unset width or
		/// height, and parent_key defaults to null.
		/// </summary>
		public bool SetDockPanelGroup(
			string header_name,
			string group_name,
			Dock dock,
			double group_width = double.NaN,
			double group_height = double.NaN,
			string parent_key = null)
		{
			return cpanel.SetDockPanelGroup(header_name,group_name,dock,group_width,group_height, parent_key);
		}

		/// <summary>
		/// Uses the same size defaults as SetDockPanelGroup and returns cpanel's result.
		/// </summary>
		public bool AddDockPanel(
			string header_name,
			string dockpane_key,
			Dock dock,
			double width = double.NaN,
			double height = double.NaN,
			string parent_key = null
			)
		{
			return cpanel.AddDockPanel(header_name, dockpane_key, dock, width, height, parent_key);
		}

		/// <summary>
		/// 添加控件资源,接收一个类对象并遍历所有属性
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="class_obj"></param>
		/// <param name="scan_children"></param>
		/// <param name="null_for_create"></param>
		/// <param name="config_file"></param>
		/// <param name="action"></param>
		/// <returns></returns>
		public bool AddControlSource<T>(T class_obj, bool scan_children = true, bool null_for_create = true, string config_file=null, Action action =null) where T :class
        {
			// On failure the panel's message is shown in a modal error box and the window closes
			// itself. A false return therefore means this window can no longer be shown, because
			// WPF throws when Show is called on a closed window.
			if (!cpanel.AddControlSource<T>(class_obj, out string msg, scan_children,null_for_create, config_file,action))
			{
				MessageBox.Show(msg, "加载控件出错", MessageBoxButton.OK, MessageBoxImage.Error);
				Close();
				return false;
			}
			return true;
		}

		/// <summary>
		/// 获取绑定对象成功返回绑定对象{否则返回空}
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="binding_object"></param>
		/// <returns></returns>
		public T GetBindingObject<T>(T binding_object) where T : class
		{
			return cpanel.GetBindingObject(binding_object);
		}

		/// <summary>
		/// 显示界面
		/// <para>如果控件绑定异常,则会弹出警告提示</para>
		/// </summary>
		/// <param name="dynamic_binding_config_file">动态绑定的ID配置文件(为null不会恢复动态绑定数据)</param>
		/// <param name="safe_copy_instance">是否创建安全副本(不安全的情况下都将更改到原始数据上)</param>
		/// <param name="role_name">权限名称,null不根据权限设置隐藏(在权限值中存在为显示，反之Collapsed组和父级不隐藏。如果不存在权限名称就不做权限限制)</param>
		/// <exception cref="Exception">显示界面异常,如果为模态模式,建议使用try不然会应为弹出警告而阻塞</exception>
		public void ShowWinWithConfigFile(
			string dynamic_binding_config_file,
			bool safe_copy_instance = true,
			string role_name = null)
        {
			// cpanel builds its controls before Show, so an exception there propagates to the
			// caller before the window appears.
			cpanel.ShowControlsWithConfigFile(dynamic_binding_config_file, safe_copy_instance,role_name);
			is_dialog = false;
			Show();
        }

		/// <summary>
		/// 显示界面
		/// <para>如果控件绑定异常,则会弹出警告提示</para>
		/// </summary>
		/// <param name="dynamic_binding_config_file">动态绑定的ID配置文件(为null不会恢复动态绑定数据)</param>
		/// <param name="safe_copy_instance">是否创建安全副本(不安全的情况下都将更改到原始数据上)</param>
		/// <param name="role_name">权限名称,null不根据权限设置隐藏(在权限值中存在为显示，反之Collapsed组和父级不隐藏。如果不存在权限名称就不做权限限制)</param>
		/// <exception cref="Exception">显示界面异常,如果为模态模式,建议使用try不然会应为弹出警告而阻塞</exception>
		public bool? ShowDialogWinWithConfigFile(
			string dynamic_binding_config_file,
			bool safe_copy_instance = true,
			string role_name =null)
		{
			// is_dialog must be true before ShowDialog, because ShowDialog blocks until the window
			// closes and OK_Click, Close_Click and Window_Closing read it meanwhile; the returned
			// value is DialogResult at close.
			cpanel.ShowControlsWithConfigFile(dynamic_binding_config_file, safe_copy_instance,role_name);
			is_dialog = true;
			return ShowDialog();
		}

		/// <summary>
		/// 显示界面
		/// </summary>
		/// <param name="safe_copy_instance">是否创建安全副本(不安全的情况下都将更改到原始数据上)</param>
		/// <param name="role_name">权限名称,null不根据权限设置隐藏(在权限值中存在为显示，反之Collapsed组和父级不隐藏。如果不存在权限名称就不做权限限制)</param>
		/// <param name="binding_source">数据源,数据源不为null时忽视传入的关键动态绑定数据源</param>
		public void ShowWin(bool safe_copy_instance = true,string role_name = null,DynamicBindingRoutePath[] binding_source = null)
        {
			// Follows the same order as ShowWinWithConfigFile, but cpanel.ShowControls receives
			// the binding_source array instead of a config file.
			cpanel.ShowControls(safe_copy_instance,role_name, binding_source);
			is_dialog = false;
			Show();
		}

		/// <summary>
		/// 显示界面
		/// <para>Dialog模式需要自行处理异常</para>
		/// </summary>
		/// <param name="safe_copy_instance">是否创建安全副本(不安全的情况下都将更改到原始数据上)</param>
		/// <param name="role_name">权限名称,null不根据权限设置隐藏(在权限值中存在为显示，反之Collapsed组和父级不隐藏。如果不存在权限名称就不做权限限制)</param>
		/// <param name="binding_source">数据源,数据源不为null时忽视传入的关键动态绑定数据源</param>
		/// <exception cref="Exception">显示界面异常</exception>
		public bool? ShowDialogWin(bool safe_copy_instance = true, string role_name = null, DynamicBindingRoutePath[] binding_source = null)
		{
			// Any exception from ShowControls reaches the caller before the dialog opens.
			cpanel.ShowControls(safe_copy_instance,role_name, binding_source);
			is_dialog = true;
			return ShowDialog();
		}

		/// <summary>
		/// 设置容器输入框的默认长度
		/// </summary>
		/// <param name="width"></param>
		public void SetPanelTitleWidht(double width)
		{
			// Only the panel is updated; title_width, and so the TitleWidth getter, keeps its
			// previous value.
			cpanel.SetPanelTitleWidht(width);
		}

		/// <summary>
		/// 获取一个用于回传的对象（非安全副本返回自身对象）
		/// </summary>
		/// <param name="binding_object"></param>
		/// <returns></returns>
		public object GetSetObject(object binding_object)
		{
			return cpanel.GetSetObject(binding_object);
		}

		public void SetFormIcon(System.Drawing.Icon icon)
		{
			// Icon.ToBitmap creates a new bitmap, which is disposed once Convert has fully decoded
			// it.
			using (var bmp = icon.ToBitmap())
			{
				this.Icon = Convert(bmp);
			}
		}
		public void SetFormIcon(System.Drawing.Image img)
		{
			// The image is not disposed here; it remains the caller's.
			this.Icon = Convert(img);
		}

		/// <summary>
		/// Turns a GDI+ image into a WPF BitmapImage by re-encoding it as PNG in memory and
		/// decoding that stream.
		/// </summary>
		public static BitmapImage Convert(System.Drawing.Image img)
		{
			using(var ms = new System.IO.MemoryStream())
            {
				img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				// Save leaves the stream positioned at its end; rewinding lets the decoder read
				// from the first byte.
				ms.Position = 0;
				BitmapImage bmp = new BitmapImage();
				bmp.BeginInit();
				bmp.StreamSource = ms;
				// OnLoad makes EndInit read the whole stream into memory, which is required
				// because the using block disposes the stream as soon as the method returns.
				bmp.CacheOption = BitmapCacheOption.OnLoad;
				bmp.EndInit();
				return bmp;
			}
        }

		/// <summary>
		/// 获取面板对象
		/// </summary>
		/// <param name="header_name"></param>
		/// <param name="group_name"></param>
		/// <param name="property_path"></param>
		/// <returns></returns>
		public CreateControlBasePanel GetPanel(string header_name, string group_name, string property_path)
		{
			return cpanel.GetPanel(header_name,group_name,property_path);
		}

		/// <summary>
		/// 获取控件内部内容
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="header_name"></param>
		/// <param name="group_name"></param>
		/// <param name="property_path"></param>
		/// <returns></returns>
		public T GetPanelContent<T>(string header_name, string group_name, string property_path) where T : FrameworkElement
		{
			return cpanel.GetPanelContent<T>(header_name,group_name,property_path);
		}

        private void Close_Click(object sender, RoutedEventArgs e)
        {
			// DialogResult is set only for modal windows; false tells the ShowDialog caller the
			// window was cancelled.
			if(is_dialog)
            {
				DialogResult = false;
            }
			// WinClosed fires before Close, while the window is still open.
			WinClosed?.Invoke(this,false);
			Close();
        }

      

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
			// The callback is copied into the panel right before saving, so whatever
			// DynamicBindingNotification holds when OK is clicked is what cpanel has during
			// SaveUpdate.
			cpanel.DynamicBindingNotification = DynamicBindingNotification;
			// A false result keeps the window open and shows cpanel's message in an error box; no
			// event is raised and DialogResult stays unset.
			if (!cpanel.SaveUpdate(out string msg))
			{
				MessageBox.Show(msg,"必填项",MessageBoxButton.OK,MessageBoxImage.Error);
				return;
			}
			if (is_dialog)
			{
				// True is recorded before WinClosed and Close, so a ShowDialog caller receives
				// true.
				DialogResult = true;
			}
			WinClosed?.Invoke(this, true);
			Close();



		}

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
			// Covers closes that bypass both buttons, such as the title bar: a null DialogResult
			// becomes false, while a true already set by OK is kept by the ??=.
			if(is_dialog)
            {
				DialogResult ??= false;
            }
        }

        /// <summary>
        /// 动态绑定通知
        /// </summary>
        public Action<DynamicBindingRoutePath[]> DynamicBindingNotification { get; set; }
    }
}
