/*
 * Builds a tabbed WPF settings form from bound objects. Each Add call wraps one property in a
 * CreateControlBasePanel, keys it by header, group and property path, and files it under a group
 * inside a header; each header later becomes a tab. With SafeCopyInstance on, fields edit a deep
 * clone of each bound object. SaveUpdate then validates, writes the clone's values back to the
 * original, reports edits through SaveParametersChange and saves config files per object.
 * Visibility links, role rules and route bindings sit in dictionaries keyed by panel or group;
 * ShowControls applies them, and a panel's Notification callback applies them again. Expected
 * order: add fields and rules, call ShowControls or ShowControlsWithConfigFile, then call
 * SaveUpdate or UpdateDynamicBindingData.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Newtonsoft.Json;
using System.Text;


namespace ConfigCreate.Controls
{
    /// <summary>
    /// ControlContentPanel.xaml 的交互逻辑
    /// </summary>
    public partial class ControlContentPanel : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Chooses the layout ShowControls builds inside each tab. SingleRow is the default, and
        /// SetDockPanelGroup switches the whole control to DockPanel.
        /// </summary>
        public static DependencyProperty PanelTypeProperty = DependencyProperty.Register("PanelType", typeof(ContentPanelType),
            typeof(ControlContentPanel), new FrameworkPropertyMetadata(ContentPanelType.SingleRow));

        /// <summary>
        /// Full path of the JSON file that holds route bindings. Only ShowControlsWithConfigFile
        /// sets it, and once it is set, every GetDynamicBindings call rewrites the file.
        /// </summary>
        private string dynamic_binding_config_file;
        /// <summary>
        /// Headers by name. Each HeaderData owns its groups, its tab order index and its own role
        /// rules.
        /// </summary>
        private readonly ConcurrentDictionary<string, Model.HeaderData> con_list = new ConcurrentDictionary<string, Model.HeaderData>();
        /// <summary>
        /// Every field panel, keyed by header, group and property path. CreatePanel overwrites the
        /// entry for a repeated key, so lookups return the panel added last under that key.
        /// </summary>
        private readonly ConcurrentDictionary<Model.GroupHeader, CreateControlBasePanel> panel_list = new ConcurrentDictionary<Model.GroupHeader, CreateControlBasePanel>();
        /// <summary>
        /// Maps a dependent panel to the VisibilityPanel that collects every controlling panel and
        /// value it was linked to.
        /// </summary>
        private readonly ConcurrentDictionary<CreateControlBasePanel, Model.VisibilityPanel> visibility_panel_list = new ConcurrentDictionary<CreateControlBasePanel, Model.VisibilityPanel>();
        /// <summary>
        /// Reverse index used by Notification: it maps a controlling panel to the set of panels
        /// whose visibility depends on it.
        /// </summary>
        private readonly ConcurrentDictionary<CreateControlBasePanel, HashSet<CreateControlBasePanel>> panel_binding_list = new ConcurrentDictionary<CreateControlBasePanel, HashSet<CreateControlBasePanel>>();
        /// <summary>
        /// Same as visibility_panel_list, but for whole groups made dependent by
        /// SetVisibilityGroup.
        /// </summary>
        private readonly ConcurrentDictionary<CreateControlGroup, Model.VisibilityPanel> visibility_group_list = new ConcurrentDictionary<CreateControlGroup, Model.VisibilityPanel>();
        /// <summary>
        /// Reverse index from a controlling panel to the groups whose visibility it drives, read by
        /// Notification.
        /// </summary>
        private readonly ConcurrentDictionary<CreateControlBasePanel, HashSet<CreateControlGroup>> group_binding_list = new ConcurrentDictionary<CreateControlBasePanel, HashSet<CreateControlGroup>>();
        /// <summary>
        /// Maps an original bound object to its deep clone, so every field bound to the same
        /// original shares one clone and edits it together.
        /// </summary>
        private readonly ConcurrentDictionary<object, object> copy_list = new ConcurrentDictionary<object, object>();
        /// <summary>
        /// Maps each clone back to its original. RestoreProperty, SaveConfigFile and
        /// UpdateDynamicBindingData use it to reach the real object, and while it is empty
        /// SaveUpdate skips copying back.
        /// </summary>
        private readonly ConcurrentDictionary<object, object> copy_reverse_list = new ConcurrentDictionary<object, object>();
        /// <summary>
        /// Maps an original object to the absolute path of its config file, as registered by
        /// AddControlSource; a second registration of the same object is refused.
        /// </summary>
        private readonly ConcurrentDictionary<object, string> config_list = new ConcurrentDictionary<object, string>();
        /// <summary>
        /// Checks that SaveUpdate runs. Each returns an error message, or null or empty for
        /// success. HashSet order is not defined, so when several checks fail, which message comes
        /// back is not fixed.
        /// </summary>
        public HashSet<Func<string>> SelfCheckList { get; } = new HashSet<Func<string>>();
        /// <summary>
        /// Actions that SaveUpdate runs after every check has passed and before any value is copied
        /// back to the originals.
        /// </summary>
        public HashSet<Action> CompletionList { get; } = new HashSet<Action>();
        /// <summary>
        /// Read by GetSetObject at each Add call. True binds a field to a deep clone that is
        /// written back only on SaveUpdate; false binds it to the object itself, so edits land at
        /// once.
        /// </summary>
        public bool SafeCopyInstance { get; set; } = true;


        /// <summary>
        /// 参数变更通知事件
        /// </summary>
        public event EventHandler<ParameterChange[]> SaveParametersChange;
        /// <summary>
        /// Copies each template registered in DataTemplateManager into this control's resources,
        /// unless the manager reports them as registered already or holds none.
        /// </summary>
        public ControlContentPanel()
        {
            this.InitializeComponent();
            if (!DataTemplateManager.IsRegistered && DataTemplateManager.RegList.Count > 0)
            {
                foreach (object key in DataTemplateManager.RegList.Keys)
                {
                    this.Resources.Add(key, DataTemplateManager.RegList[key]);
                }
            }
        }

        /// <summary>
        /// 面板类型
        /// </summary>
        public ContentPanelType PanelType
        {
            get => (ContentPanelType)this.GetValue(ControlContentPanel.PanelTypeProperty);
            set => this.SetValue(ControlContentPanel.PanelTypeProperty, value);
        }

        /// <summary>
        /// Tabs built by ShowControls, one per header the current role may see. They are cleared
        /// and rebuilt on each call.
        /// </summary>
        public ObservableCollection<TabItem> TabItems { get; private set; } = new ObservableCollection<TabItem>();

        /// <summary>
        /// Role name passed to every CheckRolePermission call made by the visibility and permission
        /// updates. ShowControls overwrites it, null included.
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// Invoked by SaveUpdate, through GetDynamicBindings, with the bindings collected from the
        /// form-bound panels.
        /// </summary>
        public Action<DynamicBindingRoutePath[]> DynamicBindingNotification { get; set; }

        /// <summary>
        /// Result of the last successful GetDynamicBindings call; it stays null until that call
        /// runs.
        /// </summary>
        public DynamicBindingRoutePath[] DynamicBindings { get; private set; }

        /// <summary>
        /// Only builds the lookup key from the three names; nothing is validated or looked up here.
        /// </summary>
        private Model.GroupHeader CheckGroupHeader(string header_name, string group_name, string property_path)
        {
            return new Model.GroupHeader(header_name, group_name, property_path);
        }

        /// <summary>
        /// Finds or creates the header entry, then finds or creates its group. header_index is
        /// applied only when the header is created, so the first call naming a header fixes its
        /// order and later values are ignored.
        /// </summary>
        private CreateControlGroup GetGroupPanel(string header_name, string group_name, int? group_index, int? header_index)
        {
            return con_list.GetOrAdd(header_name, hname =>
                  {
                      Model.HeaderData data = new Model.HeaderData(hname);
                      if (header_index.HasValue)
                      {
                          data.HeaderIndex = header_index.Value;
                      }
                      return data;
                  }).AddOrGetGroup(group_name, group_index);
        }


        /// <summary>
        /// Creates the field panel and registers it under gh, handing it Notification as its
        /// callback. Every Add method and the creating branch of AddOrSetBindingPanel pass through
        /// here.
        /// </summary>
        private CreateControlBasePanel CreatePanel(Model.GroupHeader gh, string title, bool save_config)
        {
            CreateControlBasePanel panel = new CreateControlBasePanel
            {
                Title = title,
                GroupHeader = gh,
                Notification = Notification,
                SaveConfig = save_config
            };
            panel_list[gh] = panel;
            return panel;
        }

        /// <summary>
        /// Re-evaluates the visibility of each panel and group that SetVisibilityPanel or
        /// SetVisibilityGroup made depend on the given panel. The value argument is not read here.
        /// </summary>
        private void Notification(CreateControlBasePanel panel, object value)
        {
            if (panel_binding_list.TryGetValue(panel, out HashSet<CreateControlBasePanel> bind_list))
            {
                foreach (CreateControlBasePanel p in bind_list)
                {
                    if (visibility_panel_list.TryGetValue(p, out Model.VisibilityPanel vp))
                    {
                        this.SetPanelVisibility(p, vp);
                    }
                }
            }
            if (group_binding_list.TryGetValue(panel, out HashSet<CreateControlGroup> g_bind_list))
            {
                foreach (CreateControlGroup gp in g_bind_list)
                {
                    if (visibility_group_list.TryGetValue(gp, out Model.VisibilityPanel vp))
                    {
                        this.SetGroupVisibility(gp, vp);
                    }
                }
            }
        }

        /// <summary>
        /// Panels the current role may not see are skipped here, so UpdateRolePermission keeps
        /// them hidden.
        /// </summary>
        private void SetPanelVisibility(CreateControlBasePanel panel, Model.VisibilityPanel vp)
        {
            if (panel.CheckRolePermission(RolePermissionType.Invisible, RoleName))
            {
                panel.Visibility = vp.CheckVisibility() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Group counterpart of SetPanelVisibility: a group that the current role may not see is
        /// left untouched, so its role-based collapse stands.
        /// </summary>
        private void SetGroupVisibility(CreateControlGroup group, Model.VisibilityPanel vp)
        {
            if (group.CheckRolePermission(RolePermissionType.Invisible, RoleName))
            {
                group.Visibility = vp.CheckVisibility() ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// With SafeCopyInstance true, returns one deep clone per original. The clone is made on
        /// the first request and recorded in both directions, and later calls for the same original
        /// return that same clone. ConcurrentDictionary rejects null keys, so a null binding object
        /// only passes when SafeCopyInstance is false.
        /// </summary>
        public object GetSetObject(object binding_object)
        {
            if (SafeCopyInstance)
            {
                return copy_list.GetOrAdd(binding_object, (obj) =>
                {
                    var cop = ObjectCloner.ObjectCloner.DeepClone<object>(obj);
                    copy_reverse_list.TryAdd(cop, binding_object);
                    return cop;
                });
            }
            return binding_object;
        }

        /// <summary>
        /// Typed form of GetSetObject for callers that want the very clone their fields edit.
        /// Returns null when the result is null, and the cast throws if the clone is not a T.
        /// </summary>
        public T GetBindingObject<T>(T binding_object) where T : class
        {
            var obj = GetSetObject(binding_object);
            if (obj != null)
            {
                return (T)obj;
            }
            return null;
        }

        /// <summary>
        /// The original a safe copy was made from; an instance without a copy entry is itself the
        /// original.
        /// </summary>
        private object GetOriginalObject(object instance)
        {
            // A null instance returns at once, before the dictionary lookup, which would throw on
            // a null key.
            if (instance != null && copy_reverse_list.TryGetValue(instance, out object original))
                return original;
            return instance;
        }

        /// <summary>
        /// Pattern shared by every Add method: bind to the clone or to the object, create and
        /// register the panel, configure its control, set Necessary and Remark, then attach it to
        /// its group, creating the header and group on first use. A null remark becomes an empty
        /// string.
        /// </summary>
        public void AddTextBox(string header_name, string group_name, object binding_object, string property_path, string title,
            string placeholder = null, int? text_lenght = null, bool show_clear_button = true, bool is_readonly = false, bool is_multiline = false, double height = 60, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddTextBox(bo, property_path, placeholder, text_lenght, show_clear_button, is_readonly, is_multiline, height);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Same steps as AddTextBox. The numeric limits, format and optional ValidationRule go to
        /// the panel unchanged, and null options stay null.
        /// </summary>
        public void AddNumeric(string header_name, string group_name, object binding_object, string property_path, string title, string placeholder = null,
            int? decimal_places = null, double? increment = null, double? maximum = null, double? minimum = null, string value_format = null
            , bool show_clear_button = false, bool is_readonly = false, ValidationRule rule = null, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddNumeric(bo, property_path, placeholder, decimal_places, increment, maximum, minimum, value_format, show_clear_button, is_readonly, rule);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Same steps as AddTextBox, with optional texts for the checked and unchecked states.
        /// </summary>
        public void AddToggleButton(string header_name, string group_name, object binding_object, string property_path, string title,
            string checked_txt = null, string unchecked_txt = null, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddToggleButton(bo, property_path, checked_txt, unchecked_txt);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Same steps as AddTextBox. Length, eye button, clear button and mask character go to the
        /// panel as given.
        /// </summary>
        public void AddPasswordBox(string header_name, string group_name, object binding_object, string property_path, string title, string placeholder = null
            , int? password_len = null, bool show_eye_button = true, bool show_clear_button = true, char? password_char = null, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddPasswordBox(bo, property_path, placeholder, password_len, show_eye_button, show_clear_button, password_char);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Same steps as AddTextBox. item_type and the list tl describe the choices and are passed
        /// on as given.
        /// </summary>
        public void AddComboBox(string header_name, string group_name, object binding_object, string property_path, string title, Type item_type, List<ComboBoxData> tl, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddComboBox(bo, property_path, item_type, tl);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Same steps as AddTextBox, with no options beyond the common ones.
        /// </summary>
        public void AddDatePicker(string header_name, string group_name, object binding_object, string property_path, string title, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddDatePicker(bo, property_path);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Same steps as AddTextBox. A null date_timeformat is passed on as null.
        /// </summary>
        public void AddDateTimePicker(string header_name, string group_name, object binding_object, string property_path, string title
            , string date_timeformat = null, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddDateTimePicker(bo, property_path, date_timeformat);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Multi-select version of AddComboBox, with optional select-all and clear buttons.
        /// </summary>
        public void AddMultipleComboBox(string header_name, string group_name, object binding_object, string property_path, string title, Type item_type, List<ComboBoxData> tl
            , bool show_select_all_button = true, bool show_clear_button = true, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddMultipleComboBox(bo, property_path, item_type, tl, show_select_all_button, show_clear_button);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Same steps as AddTextBox, for an IP address editor that may be read-only.
        /// </summary>
        public void AddIpAddressTextBox(string header_name, string group_name, object binding_object, string property_path, string title, bool is_readonly = false, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddIpAddressTextBox(bo, property_path, is_readonly);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Same steps as AddTextBox. The dialog options, including multiselect, go to the panel as
        /// given.
        /// </summary>
        public void AddOpenFile(string header_name, string group_name, object binding_object, string property_path, string title,
            string dialog_title = null, string dialog_filter = null, bool is_multiselect = false, bool is_readonly = false, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddOpenFile(bo, property_path, dialog_title, dialog_filter, is_multiselect, is_readonly);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Same steps as AddTextBox, with save-dialog options such as default extension and initial
        /// directory.
        /// </summary>
        public void AddSaveFile(string header_name, string group_name, object binding_object, string property_path, string title,
            string dialog_title = null, string dialog_filter = null, bool is_readonly = false, string default_ext = null, string initial_directory = null, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddSaveFile(bo, property_path, dialog_title, dialog_filter, is_readonly, default_ext, initial_directory);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Same steps as AddTextBox. The folder dialog starts at root_folder, which defaults to the
        /// desktop.
        /// </summary>
        public void AddOpenFolder(string header_name, string group_name, object binding_object, string property_path, string title,
            string dialog_description = null, bool show_new_folder_button = true, Environment.SpecialFolder root_folder = Environment.SpecialFolder.Desktop, bool is_readonly = false, int? group_index = null, int? header_index = null, bool necessary = false, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            panel.AddOpenFolder(bo, property_path, dialog_description, show_new_folder_button, root_folder, is_readonly);
            panel.Necessary = necessary;
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Passes an empty title and never sets Necessary, so a text block cannot be a required
        /// field. The formatting arguments go to the panel as given.
        /// </summary>
        public void AddTextBlock(string header_name, string group_name, object binding_object, string property_path, string style_key = null, HorizontalAlignment horizontal_alignment = HorizontalAlignment.Left, double? font_size = null,
             Brush foreground = null, Brush background = null, string font_weight = null, string font_family = null, int? group_index = null, int? header_index = null, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, "", save_config);
            panel.AddTextBlock(bo, property_path, style_key, horizontal_alignment, font_size, foreground, background, font_weight, font_family);
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// Title may be null. Necessary is not offered, so the panel keeps its default.
        /// </summary>
        public void AddCustomControl(string header_name, string group_name, object binding_object, string property_path, string title = null, int? group_index = null, int? header_index = null, string remark = null, bool save_config = true)
        {
            var bo = GetSetObject(binding_object);
            var pgh = CheckGroupHeader(header_name, group_name, property_path);
            var panel = CreatePanel(pgh, title, save_config);
            // An empty title tells the panel to hide its title area.
            panel.AddCustomControl(bo, property_path, string.IsNullOrEmpty(title));
            panel.Remark = remark ?? string.Empty;
            GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
        }

        /// <summary>
        /// When no panel exists for the key, this creates one that is bound to no object and turns
        /// form binding on, whatever default_binding says. When a panel already exists,
        /// default_binding decides IsFormBinding. necessary and remark only change the panel when
        /// they are given. The route path and the function that supplies binding choices replace
        /// any earlier ones.
        /// </summary>
        public void AddOrSetBindingPanel(string header_name, string group_name, string property_path, string binding_route_path, Func<object, Model.GroupHeader, List<BindingData>> binding_data_func, bool default_binding = true, bool show_switch_button = true, string title = "未设置标题", int? group_index = null, int? header_index = null, bool? necessary = null, string remark = null, bool save_config = true)
        {
            Model.GroupHeader pgh = CheckGroupHeader(header_name, group_name, property_path);

            if (!panel_list.TryGetValue(pgh, out CreateControlBasePanel panel))
            {
                panel = CreatePanel(pgh, title, save_config);
                // Filled only when empty, so a path the panel already holds is kept.
                // GetDynamicBindings reports this path along with the route.
                if (string.IsNullOrEmpty(panel.PropertyPath))
                {
                    panel.PropertyPath = property_path;
                }
                panel.IsFormBinding = true;
                GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
            }
            else
            {
                panel.IsFormBinding = default_binding;
            }
            if (necessary.HasValue)
            {
                panel.Necessary = necessary.Value;
            }
            if (!string.IsNullOrEmpty(remark))
            {
                panel.Remark = remark;
            }

            panel.ShowSwitchBut = show_switch_button;
            panel.BindingRoutePath = binding_route_path;
            panel.BindingDataFunc = binding_data_func;
        }

        /// <summary>
        /// Same as the function overload, but with a fixed list of choices. A null list becomes an
        /// empty one, so DataList is never null after this call.
        /// </summary>
        public void AddOrSetBindingPanel(string header_name, string group_name, string property_path, string binding_route_path, List<BindingData> binding_data, bool default_binding = true, bool show_switch_button = true, string title = "未设置标题", int? group_index = null, int? header_index = null, bool? necessary = null, string remark = null, bool save_config = true)
        {
            Model.GroupHeader pgh = CheckGroupHeader(header_name, group_name, property_path);

            if (!panel_list.TryGetValue(pgh, out CreateControlBasePanel panel))
            {
                panel = CreatePanel(pgh, title, save_config);
                if (string.IsNullOrEmpty(panel.PropertyPath))
                {
                    panel.PropertyPath = property_path;
                }
                panel.IsFormBinding = true;
                GetGroupPanel(header_name, group_name, group_index, header_index).AddControlPanel(panel);
            }
            else
            {
                panel.IsFormBinding = default_binding;
            }
            if (necessary.HasValue)
            {
                panel.Necessary = necessary.Value;
            }
            if (!string.IsNullOrEmpty(remark))
            {
                panel.Remark = remark;
            }

            panel.ShowSwitchBut = show_switch_button;
            panel.BindingRoutePath = binding_route_path;
            panel.DataList = binding_data ?? new List<BindingData>();
        }

        /// <summary>
        /// Adds role_name to the panel's role set for type, creating the set on first use. Returns
        /// false when no panel has the key. The rule takes effect through CheckRolePermission in
        /// ShowControls and in the visibility updates.
        /// </summary>
        public bool SetRolePermissionPanel(string header_name, string group_name, string property_path, string role_name,
        RolePermissionType type = RolePermissionType.Invisible)
        {
            Model.GroupHeader gh = new Model.GroupHeader(header_name, group_name, property_path);
            if (!panel_list.TryGetValue(gh, out CreateControlBasePanel panel))
            {
                return false;
            }
            panel.RolePermission.AddOrUpdate(type, new HashSet<string> { role_name }, (t, tl) =>
            {
                tl.Add(role_name);
                return tl;
            });
            return true;
        }

        /// <summary>
        /// Group version of SetRolePermissionPanel. Returns false when the header or group is
        /// unknown, or when TryGetGroup yields null.
        /// </summary>
        public bool SetRolePermissionGroup(string header_name, string group_name, string role_name,
        RolePermissionType type = RolePermissionType.Invisible)
        {
            if (!con_list.TryGetValue(header_name, out Model.HeaderData data))
            {
                return false;
            }

            if (!data.TryGetGroup(group_name, out CreateControlGroup panel))
            {
                return false;
            }
            if (panel == null)
            {
                return false;
            }
            panel.RolePermission.AddOrUpdate(type, new HashSet<string> { role_name }, (t, tl) =>
            {
                tl.Add(role_name);
                return tl;
            });
            return true;
        }

        /// <summary>
        /// Header version. ShowControls checks Invisible on the header before building its tab, and
        /// UnEnabled disables that tab's root panel.
        /// </summary>
        public bool SetRolePermissionHeader(string header_name, string role_name,
        RolePermissionType type = RolePermissionType.Invisible)
        {
            if (!con_list.TryGetValue(header_name, out Model.HeaderData data))
            {
                return false;
            }

            data.RolePermission.AddOrUpdate(type, new HashSet<string> { role_name }, (t, tl) =>
            {
                tl.Add(role_name);
                return tl;
            });
            return true;
        }

        /// <summary>
        /// Shortcut for when the controlling field sits in the same header and group as the
        /// dependent panel.
        /// </summary>
        public bool SetVisibilityPanel(string header_name, string group_name, string property_path, string binding_property_path, object value, bool is_reversal = false)
        {
            return SetVisibilityPanel(header_name, group_name, property_path, header_name, group_name, binding_property_path, value, is_reversal);
        }

        /// <summary>
        /// Makes panel's visibility depend on the controlling panel's value. Returns false if
        /// either key is unknown, and throws ConfigException when both keys name the same panel.
        /// Each repeated call adds another condition to the same VisibilityPanel rather than
        /// replacing it.
        /// </summary>
        public bool SetVisibilityPanel(string header_name, string group_name, string property_path, string binding_header_name, string binding_group_name, string binding_property_path, object value, bool is_reversal = false)
        {
            Model.GroupHeader gh = new Model.GroupHeader(header_name, group_name, property_path);
            if (!panel_list.TryGetValue(gh, out CreateControlBasePanel panel))
            {
                return false;
            }
            Model.GroupHeader gh_binding = new Model.GroupHeader(binding_header_name, binding_group_name, binding_property_path);
            if (!panel_list.TryGetValue(gh_binding, out CreateControlBasePanel panel_binding))
            {
                return false;
            }
            if (gh.Equals(gh_binding))
            {
                throw new ConfigException("控件不能控制自身可见！");
            }
            panel_binding.IsContentChangedNotification = true;
            visibility_panel_list.AddOrUpdate(panel, new Model.VisibilityPanel(panel_binding, value, is_reversal),
                (p, vp) =>
                {
                    vp.AddPanelAndValue(panel_binding, value, is_reversal);
                    return vp;
                }
            );

            // Records the reverse link that Notification follows. Linking the same pair twice
            // leaves one entry, because the set ignores duplicates.
            panel_binding_list.AddOrUpdate(panel_binding, new HashSet<CreateControlBasePanel> { panel },
                (p, tl) =>
                {
                    tl.Add(panel);
                    return tl;
                }
            );
            return true;
        }

        /// <summary>
        /// Group version. It throws as soon as the dependent header and group equal the controlling
        /// field's header and group, before any lookup. It returns false if the controlling panel,
        /// the header or the group is missing, and repeated calls add conditions.
        /// </summary>
        public bool SetVisibilityGroup(string header_name, string group_name, string binding_header_name,
           string binding_group_name, string binding_property_path, object value, bool is_reversal = false)
        {

            if (header_name == binding_header_name && group_name == binding_group_name)
            {
                throw new ConfigException("自身组内的控件不能控制自身可见性");
            }
            Model.GroupHeader gh_binding = new Model.GroupHeader(binding_header_name, binding_group_name, binding_property_path);
            if (!panel_list.TryGetValue(gh_binding, out CreateControlBasePanel binding_panel))
            {
                return false;
            }

            if (!con_list.TryGetValue(header_name, out Model.HeaderData data))
            {
                return false;
            }

            if (!data.TryGetGroup(group_name, out CreateControlGroup group))
            {
                return false;
            }
            if (group == null)
            {
                return false;
            }
            binding_panel.IsContentChangedNotification = true;
            visibility_group_list.AddOrUpdate(group, new Model.VisibilityPanel(binding_panel, value, is_reversal),
                (g, vp) =>
                {
                    vp.AddPanelAndValue(binding_panel, value, is_reversal);
                    return vp;
                }
            );

            group_binding_list.AddOrUpdate(binding_panel, new HashSet<CreateControlGroup> { group },
                (p, tl) =>
                {
                    tl.Add(group);
                    return tl;
                }
            );
            return true;
        }

        /// <summary>
        /// A non-empty definition makes RestoreProperty record a ParameterChange for this field
        /// whenever its saved value differs. Null or empty falls back to the panel title.
        /// </summary>
        public bool SetEditNotificationPanel(string header_name, string group_name, string property_path, string definition = null)
        {
            Model.GroupHeader gh = new Model.GroupHeader(header_name, group_name, property_path);
            if (!panel_list.TryGetValue(gh, out CreateControlBasePanel panel))
            {
                return false;
            }
            if (string.IsNullOrEmpty(definition))
            {
                definition = panel.Title;
            }
            panel.EditNotificationDefinition = definition;
            return true;
        }

        /// <summary>
        /// Adding the same delegate twice keeps one entry, since SelfCheckList is a HashSet.
        /// </summary>
        public void AddSelfCheckFunc(Func<string> func)
        {
            SelfCheckList.Add(func);
        }

        /// <summary>
        /// Same HashSet rule as AddSelfCheckFunc; the actions run during SaveUpdate.
        /// </summary>
        public void AddPreCompletion(Action action)
        {
            CompletionList.Add(action);
        }

        /// <summary>
        /// Switches the whole control to DockPanel layout and sets the group's dock side. NaN
        /// leaves width or height unchanged. parent_key places the group in a nested dock panel
        /// registered by AddDockPanel. Returns false only for an unknown header or group; a null
        /// group returns true with nothing changed.
        /// </summary>
        public bool SetDockPanelGroup(string header_name, string group_name, Dock dock, double group_width = double.NaN, double group_height = double.NaN, string parent_key = null)
        {
            if (!con_list.TryGetValue(header_name, out Model.HeaderData data))
            {
                return false;
            }
            if (!data.TryGetGroup(group_name, out CreateControlGroup gp))
            {
                return false;
            }
            if (gp != null)
            {
                this.PanelType = ContentPanelType.DockPanel;
                DockPanel.SetDock(gp, dock);
                if (!double.IsNaN(group_width)) { gp.Width = group_width; }
                if (!double.IsNaN(group_height)) { gp.Height = group_height; }
                if (!string.IsNullOrEmpty(parent_key))
                {
                    gp.ParentKey = parent_key;
                }
            }
            return true;
        }

        /// <summary>
        /// Registers a nested dock panel under a key for the header, for groups to name as
        /// parent_key. Returns false when the header does not exist yet, so fields must be added to
        /// it first.
        /// </summary>
        public bool AddDockPanel(string header_name, string dockpane_key, Dock dock, double width = double.NaN, double height = double.NaN, string parent_key = null)
        {
            if (!con_list.TryGetValue(header_name, out Model.HeaderData data))
            {
                return false;
            }
            data.AddOrGetDockPanelData(dockpane_key, dock, parent_key, width, height);
            return true;
        }

        /// <summary>
        /// Applies every panel condition once, so the form opens in a state that matches the
        /// current values before any notification arrives.
        /// </summary>
        protected void UpdateVisibilityPanels()
        {
            foreach (CreateControlBasePanel panel in visibility_panel_list.Keys)
            {
                this.SetPanelVisibility(panel, visibility_panel_list[panel]);
            }
        }

        /// <summary>
        /// Group counterpart of UpdateVisibilityPanels.
        /// </summary>
        protected void UpdateVisibilityGroups()
        {
            foreach (CreateControlGroup group in visibility_group_list.Keys)
            {
                this.SetGroupVisibility(group, visibility_group_list[group]);
            }
        }

        /// <summary>
        /// Role rules only collapse or disable here; nothing is made visible or enabled again.
        /// Running last in ShowControls lets them override the value-based conditions.
        /// </summary>
        protected void UpdateRolePermission()
        {
            foreach (Model.HeaderData data in con_list.Values)
            {
                foreach (CreateControlGroup group in data.GetGroups())
                {
                    if (!group.CheckRolePermission(RolePermissionType.Invisible, RoleName))
                    {
                        group.Visibility = Visibility.Collapsed;
                    }
                    if (!group.CheckRolePermission(RolePermissionType.UnEnabled, RoleName))
                    {
                        group.IsEnabled = false;
                    }
                }
            }
            foreach (CreateControlBasePanel panel in panel_list.Values)
            {
                if (!panel.CheckRolePermission(RolePermissionType.Invisible, RoleName))
                {
                    panel.Visibility = Visibility.Collapsed;
                }

                if (!panel.CheckRolePermission(RolePermissionType.UnEnabled, RoleName))
                {
                    panel.IsEnabled = false;
                }

            }
        }

        /// <summary>
        /// An explicit config_file wins; otherwise the type's CreateConfigPathAttribute supplies
        /// it. A relative name goes under BaseDirectory\Config, so "a.json" becomes
        /// BaseDirectory\Config\a.json. The original object is registered before conversion, which
        /// lets SaveConfigFile find it through GetOriginalObject. With no file, nothing is
        /// registered and the same object may be added again.
        /// </summary>
        public bool AddControlSource<T>(T class_obj, out string errmsg, bool scan_children = true, bool null_for_create = true, string config_file = null, Action action = null) where T : class
        {
            if (!string.IsNullOrEmpty(config_file))
            {
                if (!System.IO.Path.IsPathRooted(config_file))
                {
                    config_file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", config_file);
                }
            }
            else
            {
                var attr = class_obj.GetType().GetCustomAttributes(typeof(CreateConfigPathAttribute), true).FirstOrDefault() as CreateConfigPathAttribute;
                if (attr != null)
                {
                    config_file = attr.ConfigPath;
                    if (!System.IO.Path.IsPathRooted(config_file))
                    {
                        config_file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", config_file);
                    }
                }
            }

            if (config_file != null && !config_list.TryAdd(class_obj, config_file))
            {
                errmsg = "对象实例已扫描添加，不能重复添加";
                return false;
            }

            // ConverterInternal turns the object into fields, with this control as the target.
            return ConverterInternal.ConverterObject(this, class_obj, out errmsg, scan_children, null_for_create, config_file, action);
        }

        /// <summary>
        /// An empty name throws ConfigException. A relative name resolves under
        /// BaseDirectory\Config. If the file does not exist, there are no saved bindings, and
        /// ShowControls leaves IsFormBinding as the panels already have it.
        /// </summary>
        public void ShowControlsWithConfigFile(string dynamic_binding_config_file, bool safe_copy_instance = true, string role_name = null)
        {
            if (string.IsNullOrEmpty(dynamic_binding_config_file))
            {
                throw new ConfigException("储存绑定状态的配置文件名不能为空");
            }
            DynamicBindingRoutePath[] binding_source = null;
            if (!System.IO.Path.IsPathRooted(dynamic_binding_config_file))
            {
                dynamic_binding_config_file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", dynamic_binding_config_file);
            }
            if (System.IO.File.Exists(dynamic_binding_config_file))
            {
                // Expects a JSON array of DynamicBindingRoutePath entries.
                binding_source = JsonConvert.DeserializeObject<DynamicBindingRoutePath[]>(System.IO.File.ReadAllText(dynamic_binding_config_file));
            }
            // Kept so that GetDynamicBindings writes the bindings back to this same file.
            this.dynamic_binding_config_file = dynamic_binding_config_file;
            this.ShowControls(safe_copy_instance, role_name, binding_source);
        }

        /// <summary>
        /// GetSetObject reads SafeCopyInstance while fields are being added, so setting it here
        /// only affects fields added later. Saving follows the copies that were really made.
        /// </summary>
        public void ShowControls(bool safe_copy_instance = true, string role_name = null, DynamicBindingRoutePath[] binding_source = null)
        {
            SafeCopyInstance = safe_copy_instance;
            // Throws before the tabs are touched if no field was added.
            if (con_list.Count == 0)
            {
                throw new ConfigException("请先添加控件");
            }
            RoleName = role_name;
            TabItems.Clear();
            TabItem first = null;
            // Saved bindings take over: a panel matching an entry becomes form-bound with the
            // route of the first match. Every other panel loses form binding, including panels
            // that AddOrSetBindingPanel turned on.
            if (binding_source != null)
            {
                foreach (CreateControlBasePanel panel in panel_list.Values)
                {
                    if (binding_source.Any(it => it.CheckPanel(panel)))
                    {
                        var path = binding_source.FirstOrDefault(it => it.CheckPanel(panel));
                        panel.IsFormBinding = true;
                        panel.BindingRoutePath = path.BindingRoutePath;
                    }
                    else
                    {
                        panel.IsFormBinding = false;
                    }
                }
            }
            // Tabs follow HeaderIndex, with ties broken by HeaderId. A header the role may not see
            // gets no tab at all.
            foreach (Model.HeaderData data in con_list.Values.OrderBy(it => it.HeaderIndex).ThenBy(it => it.HeaderId))
            {
                if (data.CheckRolePermission(RolePermissionType.Invisible, role_name))
                {
                    TabItem ti = new TabItem
                    {
                        Header = data.HeaderName
                    };
                    // Reassigned on each pass, so it ends up holding the last tab built; it is
                    // only used when exactly one tab exists.
                    first = ti;


                    ScrollViewer scw = new ScrollViewer();

                    Panel panel = null;
                    // Any other layout value falls back to a StackPanel.
                    switch (PanelType)
                    {
                        case ContentPanelType.SingleRow:
                            panel = new StackPanel();
                            break;
                        case ContentPanelType.DockPanel:
                            panel = new DockPanel() { LastChildFill = true };
                            break;
                        default:
                            panel = new StackPanel();
                            break;
                    }

                    foreach (CreateControlGroup panel_group in data.GetGroups())
                    {
                        if (PanelType == ContentPanelType.DockPanel)
                        {
                            // Groups without ParentKey go straight into the tab's root dock panel.
                            // Others go into the nested dock panel for their key, which
                            // AddDockPanelDatas returns given the root.
                            if (string.IsNullOrEmpty(panel_group.ParentKey))
                            {
                                panel.Children.Add(panel_group);
                            }
                            else if (panel_group.ParentKey != null)
                            {
                                var dp = data.AddDockPanelDatas(panel_group.ParentKey, panel as DockPanel);
                                dp.DockPanel.Children.Add(panel_group);
                            }
                        }
                        else
                        {
                            panel.Children.Add(panel_group);
                        }
                    }

                    // Single-row tabs get an empty fixed-height grid at the bottom as spacing.
                    if (PanelType == ContentPanelType.SingleRow)
                    {
                        Grid bottom_panel = new Grid();
                        bottom_panel.Height = 10;
                        panel.Children.Add(bottom_panel);
                    }


                    scw.Content = panel;
                    ti.Content = scw;
                    this.TabItems.Add(ti);
                    // Disabling the tab's root panel disables every field inside it when the
                    // header has an UnEnabled rule for this role.
                    if (!data.CheckRolePermission(RolePermissionType.UnEnabled, role_name))
                    {
                        panel.IsEnabled = false;
                    }
                }
            }
            // When no tab was built, selection, visibility conditions and role updates are all
            // skipped.
            if (TabItems.Count > 0)
            {
                TabItems[0].IsSelected = true;
                // With exactly one tab, that tab item is collapsed after it is selected.
                if (TabItems.Count == 1 && first != null)
                {
                    first.Visibility = Visibility.Collapsed;
                }
                // Value-based visibility runs first and role rules run last, so a role can still
                // hide or disable what a condition has just shown.
                UpdateVisibilityPanels();
                UpdateVisibilityGroups();
                UpdateRolePermission();
            }
        }

        public bool SaveUpdate(out string errmsg)
        {
            // Stops at the first failing step and returns its message: required fields first, then
            // self checks, then route bindings. GetDynamicBindings also invokes
            // DynamicBindingNotification and may rewrite the bindings file before anything is
            // copied back.
            if (!this.CheckNecessary(out errmsg))
            {
                return false;
            }
            if (!this.CheckSelfCheckFunc(out errmsg))
            {
                return false;
            }
            if (!GetDynamicBindings(true, out errmsg))
            {
                return false;
            }
            // Completion actions run only after all three checks pass, and before the originals
            // change.
            foreach (Action action in CompletionList)
            {
                action?.Invoke();
            }
            // Skipped when no clone was ever made, since the fields then edited the originals
            // directly.
            if (!copy_reverse_list.IsEmpty)
            {
                List<ParameterChange> tl = new List<ParameterChange>();

                foreach (CreateControlBasePanel panel in panel_list.Values)
                {
                    RestoreProperty(panel, tl);
                }
                // Raised once per save with every recorded change, and only when at least one
                // change was recorded.
                if (tl.Count > 0)
                {
                    SaveParametersChange?.Invoke(this, tl.ToArray());
                    tl.Clear();
                }
                tl = null;
            }

            // A panel bound to an instance without a copy is found directly in config_list.
            SaveConfigFile();
            return true;
        }

        public void SetPanelTitleWidht(double width)
        {
            foreach (var panel in panel_list.Values)
            {
                // Text blocks keep the zero width that hides their title column.
                if (panel.ControlType != ControlType.Label)
                {
                    panel.TitleWidth = width;
                }
            }
        }

        /// <summary>
        /// Groups panel values by original object, so each config file receives one JSON array of
        /// GroupHeaderObject entries covering every SaveConfig field of that object. Each file is
        /// attempted even after an earlier one fails; the failures are collected and thrown
        /// together as an AggregateException.
        /// </summary>
        private void SaveConfigFile()
        {
            List<Exception> errs = new List<Exception>();
            Dictionary<object, Dictionary<Model.GroupHeader, object>> tdata = new Dictionary<object, Dictionary<Model.GroupHeader, object>>();
            foreach (Model.GroupHeader gh in panel_list.Keys)
            {
                var panel = panel_list[gh];
                if (panel.SaveConfig)
                {
                    // Panels bound to a clone are mapped back to their original, because
                    // config_list is keyed by originals.
                    object instance = GetOriginalObject(panel.BindingObject);
                    if (instance != null && config_list.TryGetValue(instance, out string file) && !string.IsNullOrEmpty(file))
                    {
                        if (!tdata.ContainsKey(instance))
                        {
                            tdata[instance] = new Dictionary<Model.GroupHeader, object>();
                        }
                        tdata[instance][gh] = panel.PanelValue;
                    }
                }
            }
            string data = string.Empty;
            foreach (var instance in tdata.Keys)
            {
                try
                {
                    if (config_list.TryGetValue(instance, out string file))
                    {
                        var info = new System.IO.FileInfo(file);
                        if (!System.IO.Directory.Exists(info.DirectoryName))
                        {
                            System.IO.Directory.CreateDirectory(info.DirectoryName ?? string.Empty);
                        }
                        var tl = tdata[instance].Select(it => new Model.GroupHeaderObject() { GroupHeader = it.Key, Value = it.Value }).ToList();
                        data = JsonConvert.SerializeObject(tl);
                        tl.Clear();
                        // WriteAllText replaces the whole file, so fields missing from this save
                        // disappear from it.
                        System.IO.File.WriteAllText(file, data);
                    }
                }
                catch (Exception err)
                {
                    errs.Add(err);
                }

            }
            tdata.Clear();
            if (errs.Count > 0)
            {
                throw new AggregateException(errs);
            }

        }

        /// <summary>
        /// Runs the checks in HashSet order and returns the first non-empty message. On success,
        /// errmsg holds the last check's return value, which may be null rather than empty.
        /// </summary>
        public bool CheckSelfCheckFunc(out string errmsg)
        {
            errmsg = string.Empty;
            foreach (Func<string> on_check in SelfCheckList)
            {
                errmsg = on_check();
                if (!string.IsNullOrEmpty(errmsg))
                {
                    return false;
                }
            }
            return true;
        }



        /// <summary>
        /// Reports only the first required field that fails. Empty names are skipped in the
        /// message: header "Net", an empty group and title "Port" give 【Net - Port】 followed by the
        /// fixed suffix.
        /// </summary>
        public bool CheckNecessary(out string errmsg)
        {
            errmsg = string.Empty;
            foreach (CreateControlBasePanel panel in panel_list.Values)
            {
                if (!panel.CheckNecessary())
                {
                    StringBuilder sbuilder = new StringBuilder();
                    sbuilder.Append("【");
                    if (!string.IsNullOrEmpty(panel.GroupHeader.HeaderName))
                    {
                        sbuilder.Append($"{panel.GroupHeader.HeaderName} - ");
                    }
                    if (!string.IsNullOrEmpty(panel.GroupHeader.GroupName))
                    {
                        sbuilder.Append($"{panel.GroupHeader.GroupName} - ");
                    }
                    sbuilder.Append($"{panel.Title}】为必填项！");
                    errmsg = sbuilder.ToString();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds one DynamicBindingRoutePath per form-bound panel from its bound object (the clone
        /// under safe copying), property path, route and names. A required form-bound panel without
        /// a route fails before DynamicBindings, the callback or the file change. The file is
        /// written whether or not notification is true.
        /// </summary>
        public bool GetDynamicBindings(bool notification, out string errmsg)
        {
            errmsg = string.Empty;
            List<DynamicBindingRoutePath> tl = new List<DynamicBindingRoutePath>();
            foreach (CreateControlBasePanel panel in panel_list.Values)
            {
                if (panel.IsFormBinding)
                {
                    if (panel.Necessary && string.IsNullOrEmpty(panel.BindingRoutePath))
                    {
                        errmsg = $"[{panel.GroupHeader.HeaderName} - {panel.GroupHeader.GroupName} - {panel.Title}]的绑定项未设置";
                        return false;
                    }
                    tl.Add(new DynamicBindingRoutePath(panel.BindingObject, panel.PropertyPath, panel.BindingRoutePath, panel.GroupHeader.HeaderName, panel.GroupHeader.GroupName));
                }
            }
            DynamicBindings = tl.ToArray();
            if (notification)
            {
                DynamicBindingNotification?.Invoke(DynamicBindings);
            }

            if (!string.IsNullOrEmpty(dynamic_binding_config_file))
            {
                var info = new System.IO.FileInfo(dynamic_binding_config_file);
                if (!System.IO.Directory.Exists(info.DirectoryName))
                {
                    System.IO.Directory.CreateDirectory(info.DirectoryName ?? string.Empty);
                }

                var data = JsonConvert.SerializeObject(DynamicBindings);
                System.IO.File.WriteAllText(dynamic_binding_config_file, data);
            }
            tl.Clear();
            tl = null;
            return true;
        }

        /// <summary>
        /// Pushes incoming values onto the original objects by route path. A binding object that
        /// has a safe copy maps to its original; one without a copy is itself the original. Entries
        /// whose route is missing from the datas dictionary are skipped.
        /// </summary>
        public bool UpdateDynamicBindingData(IDictionary<string, object> datas, out string errmsg)
        {
            errmsg = string.Empty;
            // Refreshes DynamicBindings from the panels without invoking
            // DynamicBindingNotification. This still rewrites the bindings file when one is set.
            if (!this.GetDynamicBindings(false, out errmsg))
            {
                return false;
            }

            if (DynamicBindings != null)
            {
                foreach (var dps in DynamicBindings)
                {
                    if (datas.ContainsKey(dps.BindingRoutePath) && dps.BindingObject != null)
                    {
                        object val = datas[dps.BindingRoutePath];
                        // When a clone exists, SetValue receives the original, so the field
                        // editing that clone does not show the new value.
                        dps.SetValue(GetOriginalObject(dps.BindingObject), val);

                    }
                }
            }
            return true;
        }


        /// <summary>
        /// 根据名称获取面板
        /// </summary>
        /// <param name="header_name"></param>
        /// <param name="group_name"></param>
        /// <param name="property_path"></param>
        /// <returns></returns>
        public CreateControlBasePanel GetPanel(string header_name, string group_name, string property_path)
        {
            // Returns null when no panel has the key.
            Model.GroupHeader gh = CheckGroupHeader(header_name, group_name, property_path);
            if (panel_list.TryGetValue(gh, out CreateControlBasePanel panel))
            {
                return panel;
            }
            return null;
        }

        /// <summary>
        /// 根据名称获取面板内的可视内容,如果类型不是该类型则返回空
        /// </summary>
        /// <param name="header_name"></param>
        /// <param name="group_name"></param>
        /// <param name="property_path"></param>
        /// <returns></returns>
        public T GetPanelContent<T>(string header_name, string group_name, string property_path) where T : FrameworkElement
        {
            // Also returns null when no panel has the key.
            var panel = this.GetPanel(header_name, group_name, property_path);
            if (panel != null)
            {
                return panel.GetVisualContent<T>();
            }
            return null;
        }

        /// <summary>
        /// Copies one field's value from its clone back to the original. When the field has an
        /// EditNotificationDefinition and the values differ, it also records a ParameterChange.
        /// Panels not bound to a clone return at once. The path is used as a single member name, a
        /// dictionary key or a public property, so a path naming no such member changes nothing.
        /// Each panel copies only its own property.
        /// </summary>
        private void RestoreProperty(CreateControlBasePanel panel, List<ParameterChange> tl)
        {
            object target = panel.BindingObject;
            if (target == null)
            {
                return;
            }
            string path = panel.PropertyPath;
            Model.GroupHeader gh = panel.GroupHeader;
            if (copy_reverse_list.TryGetValue(target, out object original))
            {
                object reval = null;
                object prval = null;
                // ExpandoObject clones are read through IDictionary; a key missing on either side
                // skips the field.
                if (original is ExpandoObject)
                {
                    var target_values = target as IDictionary<string, object>;
                    var original_values = original as IDictionary<string, object>;
                    if (target_values != null && original_values != null)
                    {
                        if (target_values.TryGetValue(path, out reval) && original_values.TryGetValue(path, out prval))
                        {
                            // The runtime type of the edited value drives the list comparison. A
                            // null value gives a null type, so plain equality is used.
                            Type type = reval?.GetType();
                            if (!string.IsNullOrEmpty(panel.EditNotificationDefinition))
                            {
                                if (!CheckObjectEquals(reval, prval, type))
                                {
                                    ParameterChange parameter = new ParameterChange
                                    {
                                        Definition = panel.EditNotificationDefinition,
                                        Origin = ObjectCloner.ObjectCloner.DeepClone<object>(prval),
                                        Target = ObjectCloner.ObjectCloner.DeepClone<object>(reval),
                                        ParameterType = type
                                    };
                                    tl.Add(parameter);
                                }
                            }

                            // A List<string> is copied into the original's existing list, so
                            // anything holding that list sees the new items. For example, original
                            // ["a"] and edited ["b","c"] leave the same list holding ["b","c"]. A
                            // new list is made only when the original had none.
                            if (reval is List<string>)
                            {
                                List<string> src = (List<string>)reval;
                                List<string> target_list = prval as List<string>;
                                if (target_list == null)
                                {
                                    target_list = new List<string>();
                                    original_values[path] = target_list;
                                }

                                target_list.Clear();
                                target_list.AddRange(src);
                            }
                            else
                            {
                                original_values[path] = reval;
                            }
                            return;
                        }
                    }
                }
                else
                {
                    // The original's value is both read for the comparison and written back, so
                    // properties lacking a getter or a setter are skipped.
                    PropertyInfo pInfo = target.GetType().GetProperty(path);
                    if (pInfo == null || !pInfo.CanWrite || !pInfo.CanRead)
                    {
                        return;
                    }
                    reval = pInfo.GetValue(target);
                    prval = pInfo.GetValue(original);
                    if (!string.IsNullOrEmpty(panel.EditNotificationDefinition))
                    {
                        if (!CheckObjectEquals(reval, prval, pInfo.PropertyType))
                        {
                            ParameterChange parameter = new ParameterChange
                            {
                                Definition = panel.EditNotificationDefinition,
                                Origin = ObjectCloner.ObjectCloner.DeepClone<object>(prval),
                                Target = ObjectCloner.ObjectCloner.DeepClone<object>(reval),
                                ParameterType = pInfo.PropertyType
                            };
                            tl.Add(parameter);
                        }
                    }
                    // Same list handling as the ExpandoObject branch, applied through the property
                    // setter.
                    if (reval is List<string>)
                    {
                        List<string> src = (List<string>)reval;
                        List<string> target_list = prval as List<string>;
                        if (target_list == null)
                        {
                            target_list = new List<string>();
                            pInfo.SetValue(original, target_list);
                        }

                        target_list.Clear();
                        target_list.AddRange(src);
                        return;
                    }
                    pInfo.SetValue(original, reval);
                }
            }
        }

        /// <summary>
        /// Treats two nulls as equal and null against a non-null value as different. A
        /// list is equal when both lists have the same count and every item of origin
        /// is in target, so order is ignored. For example, [a,b] equals [b,a], and [a,a,b] also
        /// equals [a,b,b].
        /// </summary>
        private bool CheckObjectEquals(object origin, object target, Type type)
        {
            if (origin != null && target == null)
            {
                return false;
            }

            if (target != null && origin == null)
            {
                return false;
            }
            if (origin != null && target != null)
            {
                // type is the declared property type, or the runtime type for an ExpandoObject
                // value; arrays also count as IList. Contains compares the items with Equals.
                if (type != null && typeof(IList).IsAssignableFrom(type))
                {
                    var (o, t) = ((IList)origin, (IList)target);
                    if (o.Count != t.Count)
                    {
                        return false;
                    }
                    foreach (object item in o)
                    {
                        if (!t.Contains(item))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                // Other values compare with Equals, which for a type without an override means the
                // same instance.
                return origin.Equals(target);
            }
            return true;
        }
    }
}
