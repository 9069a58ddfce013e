/*
 * A WPF user control that shows one editor for one property of a bound object, which may be an
 * ordinary class instance or a string-keyed dictionary such as an ExpandoObject. Each Add method
 * first checks the object and property through CheckPars and CheckBindingType, then builds a WPF
 * or HandyControl editor, binds or copies the property into it, and routes its change event to
 * ContentChangedNotification. Only after that does it record MainContent, PropertyPath,
 * BindingObject and ControlType, and PanelValue, CheckValue and CheckNecessary read those four
 * members. A popup tree filled from BindingDataFunc lets the user pick a leaf route, which is
 * stored in BindingRoutePath and searched again each time the popup opens.
 */
using ConfigCreate.Behaviors;
using ConfigCreate.Model;
using HandyControl.Controls;
using HandyControl.Data;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using TextBox = HandyControl.Controls.TextBox;
using PasswordBox = HandyControl.Controls.PasswordBox;
using ComboBox = System.Windows.Controls.ComboBox;
using DatePicker = System.Windows.Controls.DatePicker;
using TreeView = System.Windows.Controls.TreeView;
using TreeViewItem = System.Windows.Controls.TreeViewItem;

namespace ConfigCreate.Controls;

/// <summary>
/// CreateControlBasePanel.xaml 的交互逻辑
/// </summary>
public partial class CreateControlBasePanel : System.Windows.Controls.UserControl,INotifyPropertyChanged
{
    /// <summary>
    /// 控件内容发生改变通知
    /// </summary>
    public Action<CreateControlBasePanel, object> Notification;

    /// <summary>
    /// 绑定数据发生改变通知
    /// </summary>
    public Func<object, GroupHeader, List<BindingData>> BindingDataFunc;

    /// <summary>
    /// Backing field for MainContent. It holds the editor built by the last Add call, or, after
    /// AddCustomControl, the property's own value object.
    /// </summary>
    private object main_content;

    /// <summary>
    /// Starts with the single "无" entry, which has an empty RoutePath and no children, so the route
    /// tree always offers a choice that clears BindingRoutePath.
    /// </summary>
    private List<BindingData> data_list = new List<BindingData>()
    {
        new BindingData() { NodeName="无",RoutePath=""}
    };

    /// <summary>
    /// Raised through OnPropertyChanged only for MainContent and DataList, which are plain CLR
    /// properties; the dependency properties below notify through the WPF property system instead.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    public void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Key or property name that PanelValue reads. It is set only at the end of an Add method, so
    /// it stays empty until a control exists.
    /// </summary>
    public string PropertyPath { get; internal set; } = string.Empty;

    public bool SaveConfig { get; set; } = true;

    /// <summary>
    /// Maps each permission type to the role names it allows. A type with no entry allows every
    /// role, as CheckRolePermission shows.
    /// </summary>
    internal ConcurrentDictionary<RolePermissionType, HashSet<string>> RolePermission { get; } = new();

    public CreateControlBasePanel()
    {
        InitializeComponent();
        // The handler is attached to the whole tree, so a mouse release over any item's TextBlock
        // bubbles up to TvItem_MouseLeftButtonUp without per-item wiring.
        tv.AddHandler(MouseLeftButtonUpEvent, new RoutedEventHandler(TvItem_MouseLeftButtonUp));
    }

    /// <summary>
    /// Defaults to 120. A value of 0 also moves the tooltip from the title to the content in
    /// UpdateToolTip, and AddTextBlock sets it to 0.
    /// </summary>
    public static DependencyProperty TitleWidthProperty = DependencyProperty.Register(
        "TitleWidth", typeof(double), typeof(CreateControlBasePanel), new FrameworkPropertyMetadata(120d)
    );
    public double TitleWidth
    {
        get
        {
            return (double)GetValue(TitleWidthProperty);
        }
        set
        {
            SetValue(TitleWidthProperty, value);
        }
    }

    public static DependencyProperty TitleProperty = DependencyProperty.Register(
        "Title", typeof(string), typeof(CreateControlBasePanel), new FrameworkPropertyMetadata("标题")
    );
    public string Title
    {
        get
        {
            return (string)GetValue(TitleProperty);
        }
        set
        {
            SetValue(TitleProperty, value);
            // UpdateToolTip runs only through this CLR setter; a XAML attribute, style or binding
            // sets the dependency property directly and does not rebuild the tooltip.
            UpdateToolTip();
        }
    }

    /// <summary>
    /// When true, CheckNecessary ignores the editor's own content and only asks for a non-empty
    /// BindingRoutePath.
    /// </summary>
    public static DependencyProperty IsFormBindingProperty = DependencyProperty.Register(
        "IsFormBinding", typeof(bool), typeof(CreateControlBasePanel), new FrameworkPropertyMetadata(false)
    );
    public bool IsFormBinding
    {
        get
        {
            return (bool)GetValue(IsFormBindingProperty);
        }
        set
        {
            SetValue(IsFormBindingProperty, value);
        }
    }

    public static DependencyProperty NecessaryProperty = DependencyProperty.Register(
        "Necessary", typeof(bool), typeof(CreateControlBasePanel), new FrameworkPropertyMetadata(false)
    );
    public bool Necessary
    {
        get
        {
            return (bool)GetValue(NecessaryProperty);
        }
        set
        {
            SetValue(NecessaryProperty, value);
        }
    }

    public static DependencyProperty ShowSwitchButProperty = DependencyProperty.Register(
        "ShowSwitchBut", typeof(bool), typeof(CreateControlBasePanel), new FrameworkPropertyMetadata(false)
    );
    public bool ShowSwitchBut
    {
        get
        {
            return (bool)GetValue(ShowSwitchButProperty);
        }
        set
        {
            SetValue(ShowSwitchButProperty, value);
        }
    }

    /// <summary>
    /// Written when a leaf is clicked in the route tree, and read back by the tree search in
    /// BPopup_Opened to preselect the matching item.
    /// </summary>
    public static DependencyProperty BindingRoutePathProperty = DependencyProperty.Register(
        "BindingRoutePath", typeof(string), typeof(CreateControlBasePanel), new FrameworkPropertyMetadata(string.Empty)
    );
    public string BindingRoutePath
    {
        get
        {
            return (string)GetValue(BindingRoutePathProperty);
        }
        set
        {
            SetValue(BindingRoutePathProperty, value);
        }
    }

    public static DependencyProperty IsPanelModeProperty = DependencyProperty.Register(
        "IsPanelMode", typeof(bool), typeof(CreateControlBasePanel), new FrameworkPropertyMetadata(false)
    );

    public bool IsPanelMode
    {
        get
        {
            return (bool)GetValue(IsPanelModeProperty);
        }
        set
        {
            SetValue(IsPanelModeProperty, value);
        }
    }

    public static DependencyProperty RemarkProperty = DependencyProperty.Register(
       "Remark", typeof(string), typeof(CreateControlBasePanel), new FrameworkPropertyMetadata(string.Empty)
   );
    /// <summary>
    /// 控件说明
    /// </summary>
    public string Remark
    {
        get
        {
            return (string)GetValue(RemarkProperty);
        }
        set
        {
            SetValue(RemarkProperty, value);
            // Rebuilds the shared tooltip so it shows the new remark, but only when Title is not
            // empty.
            UpdateToolTip();
        }
    }

    /// <summary>
    /// Assigned at the end of each Add method, together with PropertyPath and ControlType.
    /// </summary>
    public object BindingObject { get; private set; }

    public ControlType ControlType { get; private set; }


    public GroupHeader GroupHeader { get; set; }


    private string edit_notification_definition;

    /// <summary>
    /// 内容变化通知自定义函数名
    /// </summary>
    public string EditNotificationDefinition
    {
        get
        {
            return edit_notification_definition;
        }
        set
        {
            edit_notification_definition = value;
        }
    }

    public static DependencyProperty IsContentChangedNotificationProperty = DependencyProperty.Register(
       "IsContentChangedNotification", typeof(bool), typeof(CreateControlBasePanel), new FrameworkPropertyMetadata(false)
   );
    /// <summary>
    /// 内容发生变化是否发布通知
    /// </summary>
    public bool IsContentChangedNotification
    {
        get
        {
            return (bool)GetValue(IsContentChangedNotificationProperty);
        }
        set
        {
            SetValue(IsContentChangedNotificationProperty, value);
        }
    }

    /// <summary>
    /// Defaults to true. CheckPars overwrites it with the property's CanWrite on class objects, and
    /// each Add method makes its binding one-way while it is false; dictionary objects leave it
    /// unchanged.
    /// </summary>
    public static DependencyProperty ContentEnableProperty = DependencyProperty.Register(
      "ContentEnable", typeof(bool), typeof(CreateControlBasePanel), new FrameworkPropertyMetadata(true)
  );

    public bool ContentEnable
    {
        get
        {
            return (bool)GetValue(ContentEnableProperty);
        }
        set
        {
            SetValue(ContentEnableProperty, value);
        }
    }

    /// <summary>
    /// Reads the key of a dictionary object, or the property by reflection, each time. It returns
    /// null for a panel with no control yet, or when the key or property is not found.
    /// </summary>
    public object PanelValue
    {
        get
        {
            if (BindingObject == null)
                return null;
            // Dictionaries are tested before reflection because an ExpandoObject has no CLR
            // property named after its keys, so GetProperty would find nothing.
            if (BindingObject is IDictionary<string, object> values)
                return values.TryGetValue(PropertyPath, out var value) ? value : null;

            // Public instance property lookup by exact name; a property that CheckPars accepted is
            // found again here.
            var property = BindingObject.GetType().GetProperty(PropertyPath);
            if (property == null)
                return null;

            return property.GetValue(BindingObject);
        }
    }

    public object MainContent
    {
        get { return main_content; }
        set { main_content = value; OnPropertyChanged(nameof(MainContent)); }
    }

    public List<BindingData> DataList
    {
        get { return data_list; }
        set
        {
            data_list = value;
            // A null or empty list is replaced by a new list holding only the "无" entry.
            if (data_list == null || data_list.Count == 0)
            {
                data_list ??= new List<BindingData>();
                data_list.Add(new BindingData() { NodeName = "无", RoutePath = "" });
            }
            else if (!string.IsNullOrEmpty(data_list[0].RoutePath) || data_list[0].ChildNodes != null)
            {
                // Otherwise "无" is put in front unless the first entry already is an empty-route
                // leaf. For example, [A with RoutePath "x"] becomes [无, A], while a list already
                // starting with an empty-route leaf stays as it is. The caller's list is changed
                // in place.
                data_list.Insert(0, new BindingData() { NodeName = "无", RoutePath = "" });
            }
            OnPropertyChanged(nameof(DataList));
        }
    }

    /// <summary>
    /// Returns true for an empty role name or for a permission type with no entry; otherwise it
    /// returns true only when that type's set holds the name.
    /// </summary>
    internal bool CheckRolePermission(RolePermissionType type, string role_name)
    {
        if (string.IsNullOrEmpty(role_name))
        {
            return true;
        }
        bool result = RolePermission.TryGetValue(type, out var role_list);
        if (!result)
        {
            return true;
        }
        return role_list.Contains(role_name);
    }

    #region 控件内容通知
    /// <summary>
    /// A null value notifies too, so clearing a date or similar value updates dependent rules.
    /// </summary>
    private void ContentChangedNotification(object value)
    {
        // The flag is checked first, so a panel with a delegate attached still stays silent until
        // IsContentChangedNotification is set.
        if (!IsContentChangedNotification) return;
        if (Notification == null) return;
        Notification(this, value);
    }
    #endregion

    #region 绑定路由地址
    private void BtuBinding_Click(object sender, RoutedEventArgs e)
    {
        if (BindingDataFunc != null)
        {
            // The tree is rebuilt on every click from this panel's bound object and group. The
            // result passes through the DataList setter, which adds the "无" entry when needed.
            DataList = BindingDataFunc(BindingObject, GroupHeader);
        }
        // For example, a button 30 wide and a popup 200 wide give an offset of 30 - 200 + 10 =
        // -160.
        MyPopup.HorizontalOffset = BtuBinding.ActualWidth - MyPopup.Width + 10;//计算偏移量
        MyPopup.IsOpen = true; //是否打开的属性
    }

    /// <summary>
    /// Only a release on a TextBlock whose Tag is a BindingData leaf selects a route. Group nodes,
    /// which have ChildNodes, and other parts of the item template are ignored, and the popup then
    /// stays open. Choosing "无" writes an empty route.
    /// </summary>
    private void TvItem_MouseLeftButtonUp(object sender, RoutedEventArgs e)
    {
        if (e.OriginalSource == null)
            return;

        var tb = e.OriginalSource as TextBlock;
        if (tb == null || tb.Tag == null)
            return;

        var item = tb.Tag as BindingData;
        if (item == null || item.ChildNodes != null)
            return;

        BindingRoutePath = item.RoutePath;
        MyPopup.IsOpen = false;
    }

    private void BPopup_Opened(object sender, EventArgs e)
    {
        // Deferred at Background priority so the just-opened tree has generated its top-level
        // containers before the search looks them up. The found item is then passed to
        // behavior.SelectedItem and given keyboard focus.
        Dispatcher.BeginInvoke(() =>
        {
            var item = GetItem();
            if (item == null)
                return;

            behavior.SelectedItem = item;
            item.Focus();
        }, System.Windows.Threading.DispatcherPriority.Background);
    }

    /// <summary>
    /// Works in two steps: it finds the data path to the leaf that holds the current route, then
    /// turns that path into tree containers. It returns null when no leaf has the current route.
    /// </summary>
    private TreeViewItem GetItem()
    {
        var roure_list = new List<BindingData>();
        var e = GetItem(data_list, roure_list);
        if (e == null)
            return null;

        return GetItem(tv.ItemContainerGenerator, roure_list);
    }

    /// <summary>
    /// Walks the data path one level at a time. Each step finds the container for that data item in
    /// the current generator, expands it, and moves on to that item's own generator. Each step is
    /// queued at Background priority and waited for, so the children created by the previous
    /// expansion can get containers before they are looked up. A missing container at any level
    /// returns null.
    /// </summary>
    private TreeViewItem GetItem(ItemContainerGenerator container, List<BindingData> tl)
    {
        ItemContainerGenerator con = container;
        TreeViewItem item = null;
        bool return_null = false;
        foreach (var data in tl)
        {
            Dispatcher.BeginInvoke(() =>
            {
                var d = con.ContainerFromItem(data);
                if (d == null)
                {
                    return_null = true;
                    return;
                }
                item = (TreeViewItem)d;
                item.IsExpanded = true;
                con = item.ItemContainerGenerator;
            }, System.Windows.Threading.DispatcherPriority.Background).Wait();
            if (return_null) return null;
        }
        return item;
    }

    /// <summary>
    /// Depth-first search. At each level it first looks for a leaf whose RoutePath equals
    /// BindingRoutePath. Then it tries each group node, pushing it onto roure_list before
    /// descending and removing it again if its subtree has no match, so on success roure_list holds
    /// the path from the root to the leaf.
    /// </summary>
    private BindingData GetItem(List<BindingData> list, List<BindingData> roure_list)
    {
        // Example: in [无, G with child L whose route is "a.b"], the route "a.b" finds no leaf at
        // the top level, so G is pushed, L is found, and roure_list becomes [G, L]. With an empty
        // route, the "无" entry matches at once.
        var result = list?.FirstOrDefault(it => it.RoutePath == BindingRoutePath && it.ChildNodes == null);
        if (result != null)
        {
            roure_list.Add(result);
            return result;
        }
        var child_nodes_list = list.Where(it => it.ChildNodes != null);
        foreach (var item in child_nodes_list)
        {
            roure_list.Add(item);
            result = GetItem(item.ChildNodes, roure_list);
            if (result != null)
                return result;
            roure_list.Remove(item);
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Reuses one Grid from this control's resources as the tooltip and writes Title and Remark
    /// into its first two TextBlocks. An empty Title leaves any earlier tooltip as it was.
    /// </summary>
    private void UpdateToolTip()
    {
        if (!string.IsNullOrEmpty(Title))
        {
            var toolTip = (System.Windows.Controls.Grid)base.Resources["PanelToolTip"];
            ((TextBlock)toolTip.Children[0]).Text = Title;
            ((TextBlock)toolTip.Children[1]).Text = Remark;

            // With a title width of 0, the tooltip goes on the content area; otherwise it goes on
            // g_title.
            if (TitleWidth == 0)
                content.ToolTip = toolTip;
            else
                g_title.ToolTip = toolTip;
        }
    }

    #region 通过绑定的对象和属性检测数据有效性
    /// <summary>
    /// Throws ArgumentNullException for an empty path and ConfigException for a null object.
    /// String-keyed dictionaries, ExpandoObject included, pass without a key check, and the result
    /// wraps the dictionary. Class objects must be non-string reference types with a readable
    /// public property of that name.
    /// </summary>
    private MyPropertyInfo CheckPars(object binding_object, string property_path)
    {
        if (string.IsNullOrEmpty(property_path))
            throw new ArgumentNullException("property_path");
        if (binding_object == null)
            throw new ConfigException("绑定对象不能为空");

        if (binding_object is ExpandoObject || binding_object is IDictionary<string, object>)
        {
            var values = (IDictionary<string, object>)binding_object;
            return new MyPropertyInfo(property_path, values);
        }
        else
        {
            var type = binding_object.GetType();
            // Value types such as int or a struct are rejected here, because IsClass is false for
            // them.
            if (!type.IsClass)
                throw new ConfigException("绑定对象必须为类对象");
            if (type.Equals(typeof(string)))
                throw new ConfigException("绑定对象不能为字符串");

            var pi = type.GetProperty(property_path);
            if (pi == null)
                throw new ConfigException("绑定对象中不存在【" + property_path + "】属性");
            if (!pi.CanRead)
                throw new ConfigException("【" + property_path + "】属性不可读无法生成控件");
            // Each Add method depends on this side effect: a property without a setter sets
            // ContentEnable to false, which makes the binding one-way. The value stays until the
            // next check on a class object.
            ContentEnable = pi.CanWrite;

            return new MyPropertyInfo(pi);
        }
    }
    #endregion

    #region 添加控件接口
    #region 添加文本框
    /// <summary>
    /// 添加文本框
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="placeholder">提示文本</param>
    /// <param name="text_lenght">可输入字符的最大长度</param>
    /// <param name="show_clear_button">是否显示清除按钮</param>
    /// <param name="is_readonly">是否只读</param>
    /// <param name="is_multiline">是否为多行文本输入</param>
    /// <param name="height">多行文本输入框的高度</param>
    public void AddTextBox(object binding_object, string property_path, string placeholder = null,
        int? text_lenght = null, bool show_clear_button = true, bool is_readonly = false, bool is_multiline = false,
        double height = 60)
    {
        // Each Add method runs CheckPars and then the type check before it creates anything, so a
        // failed check throws and leaves the panel's earlier control and state unchanged.
        var pi = CheckPars(binding_object, property_path);
        CheckBindingType(binding_object, property_path, "文本框控件只支持字符串类型进行绑定", typeof(string));

        HandyControl.Controls.TextBox tb = new HandyControl.Controls.TextBox();
        Binding binding = new Binding(property_path);
        binding.Source = binding_object;
        // The property follows each keystroke, so a rule reading PanelValue on TextChanged sees it.
        binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
        // A one-way binding keeps the editor showing the property but never writes back when the
        // property or the panel is not editable.
        if (!ContentEnable || !pi.CanWrite)
            binding.Mode = BindingMode.OneWay;
        tb.SetBinding(TextBox.TextProperty, binding);

        tb.TextChanged += (sender, e) =>
        {
            // Sends the current text on every change, including changes that come from the source
            // through the binding.
            ContentChangedNotification(tb.Text);
        };

        if (text_lenght != null)
            tb.MaxLength = text_lenght.Value;
        if (show_clear_button)
            InfoElement.SetShowClearButton(tb, true);
        if (!string.IsNullOrEmpty(placeholder))
            InfoElement.SetPlaceholder(tb, placeholder);

        tb.IsReadOnly = is_readonly;
        if (is_multiline)
        {
            tb.VerticalContentAlignment = VerticalAlignment.Top;
            tb.TextWrapping = TextWrapping.Wrap;
            tb.AcceptsReturn = true;
            tb.Height = height;
            tb.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
        }

        // MainContent is set first and raises PropertyChanged. PropertyPath, BindingObject and
        // ControlType follow, so PanelValue, CheckValue and CheckNecessary see the new control
        // only once the method has finished; every Add method ends this way.
        MainContent = tb;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.TextBox;
    }
    #endregion

    #region 添加数字文本框
    /// <summary>
    /// 添加数字文本文
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="placeholder">提示文本</param>
    /// <param name="decimal_places">小数点位数</param>
    /// <param name="increment">按钮按下的增减值</param>
    /// <param name="maximum">最大值</param>
    /// <param name="minimum">最小值</param>
    /// <param name="value_format">显示格式</param>
    /// <param name="show_clear_button">是否显示清除按钮</param>
    /// <param name="is_readonly">是否只读</param>
    /// <param name="rule">检测规则</param>
    public void AddNumeric(object binding_object, string property_path, string placeholder = null,
        int? decimal_places = null, double? increment = null, double? maximum = null, double? minimum = null
        , string value_format = null, bool show_clear_button = false, bool is_readonly = false, ValidationRule rule = null)
    {
        var pi = CheckPars(binding_object, property_path);
        CheckBindingType(binding_object, property_path, "数字框控件只支持数字类型进行绑定"
            , typeof(int), typeof(int?), typeof(short), typeof(short?), typeof(long), typeof(long?)
            , typeof(float), typeof(float?), typeof(double), typeof(double?), typeof(decimal), typeof(decimal?)
            , typeof(uint), typeof(uint?), typeof(ushort), typeof(ushort?), typeof(ulong), typeof(ulong?)
            );
        // NumericUpDown.Value is a double, so an ExpandoObject entry holding another numeric type
        // is replaced by its double value before binding. For example, an int 5 becomes 5.0, and
        // later reads through PanelValue return a double. Other dictionary types keep their stored
        // type.
        if (binding_object is ExpandoObject && !typeof(double).Equals(pi.PropertyType))
        {
            var dic = (IDictionary<String, Object>)binding_object;
            // The stored value cannot be null here, because CheckBindingType already rejected an
            // entry whose value has no runtime type.
            dic[property_path] = Convert.ChangeType(dic[property_path], typeof(double));
        }

        HandyControl.Controls.NumericUpDown numeric = new HandyControl.Controls.NumericUpDown();
        numeric.Style = base.Resources["NumericUpDownPlus"] as Style;

        Binding binding = new Binding(property_path);
        binding.Source = binding_object;
        if (!ContentEnable || !pi.CanWrite)
            binding.Mode = BindingMode.OneWay;
        numeric.SetBinding(NumericUpDown.ValueProperty, binding);

        numeric.ValueChanged += (sender, e) =>
        {
            ContentChangedNotification(numeric.Value);
        };

        if (!string.IsNullOrEmpty(placeholder))
            InfoElement.SetPlaceholder(numeric, placeholder);
        // Applied only for a positive count; null or 0 keeps the control's default number of
        // decimal places.
        if (decimal_places != null && decimal_places.Value > 0)
            numeric.DecimalPlaces = decimal_places.Value;
        if (increment != null)
            numeric.Increment = increment.Value;
        // Maximum and minimum are set one by one, so leaving either as null keeps the control's
        // own limit on that side.
        if (maximum != null)
            numeric.Maximum = maximum.Value;
        if (minimum != null)
            numeric.Minimum = minimum.Value;
        if (!string.IsNullOrEmpty(value_format))
            numeric.ValueFormat = value_format;
        if (show_clear_button)
            InfoElement.SetShowClearButton(numeric, true);

        numeric.IsReadOnly = is_readonly;

        if (rule != null)
            binding.ValidationRules.Add(rule);
        MainContent = numeric;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.NumericUpDown;
    }
    #endregion

    #region 添加大小切换按钮
    /// <summary>
    /// 添加大小切换按钮
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="checked_txt">选中状态文本</param>
    /// <param name="unchecked_txt">未选中状态文本</param>
    public void AddToggleButton(object binding_object, string property_path, string checked_txt = null, string unchecked_txt = null)
    {
        var pi = CheckPars(binding_object, property_path);
        // Accepts bool and bool?; for a class property, the declared type must match one of the
        // two.
        CheckBindingType(binding_object, property_path, "切换按钮控件只支持【bool】或【bool?】类型进行绑定", typeof(bool), typeof(bool?));

        ToggleButton toggleButton = new ToggleButton();
        Binding binding = new Binding(property_path);
        binding.Source = binding_object;
        if (!ContentEnable || !pi.CanWrite)
            binding.Mode = BindingMode.OneWay;
        toggleButton.SetBinding(ToggleButton.IsCheckedProperty, binding);
        toggleButton.HorizontalAlignment = HorizontalAlignment.Left;

        // Checked and Unchecked notify true and false. An indeterminate state, such as a null
        // bool?, raises neither event.
        toggleButton.Checked += (sender, e) =>
        {
            ContentChangedNotification(true);
        };
        toggleButton.Unchecked += (sender, e) =>
        {
            ContentChangedNotification(false);
        };

        // The flip look needs both texts. Its unchecked Border from the resources becomes the
        // Content, and its checked Border is attached through StatusSwitchElement. If either text
        // is missing, the switch style is used without texts.
        if (!string.IsNullOrEmpty(checked_txt) && !string.IsNullOrEmpty(unchecked_txt))
        {
            toggleButton.BorderThickness = new Thickness(0);
            toggleButton.Style = base.Resources["ToggleButtonFlip"] as Style;

            var bdUnChecked = (Border)base.Resources["BorderUnChecked"];
            ((TextBlock)bdUnChecked.Child).Text = unchecked_txt;
            toggleButton.Content = bdUnChecked;

            var bd = (Border)base.Resources["BorderChecked"];
            ((TextBlock)bd.Child).Text = checked_txt;
            StatusSwitchElement.SetCheckedElement(toggleButton, bd);
        }
        else
        {
            toggleButton.Style = base.Resources["ToggleButtonSwitch"] as Style;
        }

        MainContent = toggleButton;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.ToggleButton;
    }
    #endregion

    #region 添加密码框
    /// <summary>
    /// 添加密码框
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="placeholder">提示文本</param>
    /// <param name="password_len">可以输入的密码长度</param>
    /// <param name="show_eye_button">是否显示眼睛按钮</param>
    /// <param name="show_clear_button">是否显示清除按钮</param>
    /// <param name="password_char">遮盖密码的填充字符</param>
    public void AddPasswordBox(object binding_object, string property_path, string placeholder = null,
        int? password_len = null, bool show_eye_button = true, bool show_clear_button = true, char? password_char = null)
    {
        var pi = CheckPars(binding_object, property_path);
        CheckBindingType(binding_object, property_path, "密码框控件只支持字符串类型进行绑定", typeof(string));

        // With IsSafeEnabled off, the password is kept as plain text in UnsafePassword, the
        // dependency property that the binding targets and that CheckNecessary reads.
        PasswordBox passwordBox = new PasswordBox() { IsSafeEnabled = false };
        Binding binding = new Binding(property_path);
        binding.Source = binding_object;
        if (!ContentEnable || !pi.CanWrite)
            binding.Mode = BindingMode.OneWay;
        passwordBox.SetBinding(PasswordBox.UnsafePasswordProperty, binding);

        // The verification callback also serves as the change hook. It always returns success, so
        // it reports each value without ever marking the input as invalid.
        passwordBox.VerifyFunc = password =>
        {
            ContentChangedNotification(password);
            return OperationResult.Success("");
        };

        if (!string.IsNullOrEmpty(placeholder))
            InfoElement.SetPlaceholder(passwordBox, placeholder);
        if (password_len != null)
            passwordBox.MaxLength = password_len.Value;
        passwordBox.ShowEyeButton = show_eye_button;
        passwordBox.ShowClearButton = show_clear_button;
        if (password_char != null)
            passwordBox.PasswordChar = password_char.Value;

        MainContent = passwordBox;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.PasswordBox;
    }
    #endregion

    #region 添加组合框
    /// <summary>
    /// 添加组合框
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="item_type">可选绑定类型</param>
    /// <param name="tl">组合数据框源数据</param>
    public void AddComboBox(object binding_object, string property_path, Type item_type, List<ComboBoxData> tl)
    {
        var pi = CheckPars(binding_object, property_path);
        if (tl == null)
            throw new ArgumentNullException("tl");
        // CheckPars returns an object on every branch, so this test always runs. It requires the
        // property type to be item_type itself or derived from it, instead of using
        // CheckBindingType.
        if (pi != null)
        {
            if (!item_type.IsAssignableFrom(pi.PropertyType))
                throw new ConfigException("组合框控件绑定的内容必须为指定的【" + item_type.FullName + "】类型");
        }

        ComboBox cbox = new ComboBox();
        Binding binding = new Binding(property_path);
        binding.Source = binding_object;
        // Uses the same rule as the other editors, written with a null-safe test on the property
        // information.
        if (!ContentEnable || pi?.CanWrite == false)
        {
            binding.Mode = BindingMode.OneWay;
        }
        cbox.SetBinding(ComboBox.SelectedValueProperty, binding);

        // Items are ComboBoxData entries shown by Name and matched by Value, so the property
        // receives the chosen item's Value. The notification passes the whole selected
        // ComboBoxData, or null when nothing is selected.
        cbox.DisplayMemberPath = "Name";
        cbox.SelectedValuePath = "Value";
        cbox.ItemsSource = tl;
        DropDownElement.SetConsistentWidth(cbox, false);
        cbox.SelectionChanged += (sender, e) =>
        {
            ContentChangedNotification(cbox.SelectedItem);
        };

        MainContent = cbox;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.ComboBox;
    }
    #endregion

    #region 添加日期选择框
    /// <summary>
    /// 添加日期选择框
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    public void AddDatePicker(object binding_object, string property_path)
    {
        var pi = CheckPars(binding_object, property_path);
        CheckBindingType(binding_object, property_path, "日期选择框控件只支持日期类型类型进行绑定"
            , typeof(DateTime), typeof(DateTime?), typeof(DateTimeOffset), typeof(DateTimeOffset?));

        DatePicker date = new DatePicker();
        Binding binding = new Binding(property_path);
        binding.Source = binding_object;
        if (!ContentEnable || !pi.CanWrite)
            binding.Mode = BindingMode.OneWay;
        date.SetBinding(DatePicker.SelectedDateProperty, binding);
        date.SelectedDateChanged += (sender, e) =>
        {
            // Passes the new date, or null when the selection is cleared.
            ContentChangedNotification(date.SelectedDate);
        };

        MainContent = date;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.DatePicker;
    }
    #endregion

    #region 添加时间选择框
    /// <summary>
    /// 添加时间选择框
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="date_timeformat">日期时间格式</param>
    public void AddDateTimePicker(object binding_object, string property_path, string date_timeformat = null)
    {
        var pi = CheckPars(binding_object, property_path);
        CheckBindingType(binding_object, property_path, "日期时间选择控件只支持日期类型进行绑定"
            , typeof(DateTime), typeof(DateTime?), typeof(DateTimeOffset), typeof(DateTimeOffset?));

        HandyControl.Controls.DateTimePicker date = new HandyControl.Controls.DateTimePicker();
        Binding binding = new Binding(property_path);
        binding.Source = binding_object;
        if (!ContentEnable || !pi.CanWrite)
            binding.Mode = BindingMode.OneWay;
        // Binds SelectedDateTime, the value that CheckNecessary also tests for null.
        date.SetBinding(HandyControl.Controls.DateTimePicker.SelectedDateTimeProperty, binding);
        date.SelectedDateTimeChanged += (sender, e) =>
        {
            ContentChangedNotification(date.SelectedDateTime);
        };
        // The format is applied only when it is non-empty; otherwise the control keeps its default
        // format.
        if (!string.IsNullOrEmpty(date_timeformat))
            date.DateTimeFormat = date_timeformat;

        MainContent = date;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.DateTimePicker;
    }
    #endregion

    #region 添加多选列表组合框
    /// <summary>
    /// 添加多选列表组合框
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="item_type">可选绑定类型</param>
    /// <param name="tl">多选列表组合框源数据</param>
    /// <param name="show_select_all_button">是否显示全选按钮</param>
    /// <param name="show_clear_button">是否显示清除按钮</param>
    public void AddMultipleComboBox(object binding_object, string property_path, Type item_type
        , List<ComboBoxData> tl, bool show_select_all_button = true, bool show_clear_button = true)
    {
        var pi = CheckPars(binding_object, property_path);
        // Requires a generic List<T>, matched by the type name "List`1", whose element type is
        // item_type or derives from it. For example, List<int> with typeof(int) passes, while
        // int[] or IList<int> fails.
        if (pi.PropertyType?.IsGenericType == false || pi.PropertyType?.Name != "List`1" || !item_type.IsAssignableFrom(pi.PropertyType.GenericTypeArguments[0]))
            throw new ConfigException("多选组合框控件只支持列表类型进行绑定或并不是指定【" + item_type.FullName + "】类型");

        var ccbox = new CheckComboBox();
        ccbox.SelectionMode = System.Windows.Controls.SelectionMode.Multiple;
        ccbox.DisplayMemberPath = "Name";
        ccbox.SelectedValuePath = "Value";
        ccbox.ItemsSource = tl;
        // There is no binding: the existing list is read once and then changed in place. If the
        // property is null, a new instance of its type is created and stored first, so the handler
        // below always has a list to update.
        var slist = (IList)pi?.GetValue(binding_object);
        if (slist == null)
        {
            slist = (IList)Activator.CreateInstance(pi?.PropertyType ?? typeof(IList));
            pi?.SetValue(binding_object, slist);
        }
        if (slist != null)
        {
            // Ticks the options whose Value equals a stored value. Stored values with no matching
            // option are left in the list but not shown. This runs before the handler is attached,
            // so seeding does not add the values a second time.
            foreach (var data in slist)
            {
                var pData = tl?.FirstOrDefault(it => it.Value.Equals(data));
                if (pData != null)
                {
                    ccbox.SelectedItems.Add(pData);
                }
            }
            // Example: with stored [1, 3] and options 1, 2, 3, options 1 and 3 start ticked.
            // Ticking 2 gives AddedItems [2] and a list of [1, 3, 2]; unticking 1 removes the
            // first equal entry. The notification passes the SelectedItems collection of
            // ComboBoxData, not the stored values.
            ccbox.SelectionChanged += (s, e) =>
            {
                foreach (ComboBoxData d in e.AddedItems)
                {
                    slist.Add(d.Value);
                }
                foreach (ComboBoxData d in e.RemovedItems)
                {
                    slist.Remove(d.Value);
                }
                ContentChangedNotification(ccbox.SelectedItems);
            };
        }
        ccbox.Style = base.Resources["CheckComboBoxPlus"] as Style;
        ccbox.ShowSelectAllButton = show_select_all_button;
        ccbox.ShowClearButton = show_clear_button;

        MainContent = ccbox;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.CheckComboBox;
    }
    #endregion

    #region 添加Ip地址文本框
    /// <summary>
    /// 添加Ip地址文本框
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="is_readonly">是否只读</param>
    public void AddIpAddressTextBox(object binding_object, string property_path, bool is_readonly = false)
    {
        var pi = CheckPars(binding_object, property_path);
        CheckBindingType(binding_object, property_path, "IP地址框控件只支持字符串类型进行绑定", typeof(string));

        var ip = new CreateControlIpAddressTextBox();
        ip.IsReadOnly = is_readonly;
        ip.Style = base.Resources["IpAddressTextBox"] as Style;
        // The template is applied right after the style is set and before the binding is set,
        // without waiting for the control to load.
        ip.OnApplyTemplate();
        Binding binding = new Binding(property_path);
        binding.Source = binding_object;
        // Unlike most editors here, the writable case is set to TwoWay explicitly.
        if (!ContentEnable || !pi.CanWrite)
            binding.Mode = BindingMode.OneWay;
        else
            binding.Mode = BindingMode.TwoWay;

        ip.SetBinding(CreateControlIpAddressTextBox.TextProperty, binding);
        // Notifies with the full address text whenever the control reports an address change.
        ip.IpAddressChanged += (sender, v) =>
        {
            ContentChangedNotification(ip.Text);
        };

        MainContent = ip;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.IpAddressTextBox;
    }
    #endregion

    #region 添加打开文件控件
    /// <summary>
    /// 添加打开文件控件
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="dialog_title">选择文件对话框标题</param>
    /// <param name="dialog_filter">文件过滤</param>
    /// <param name="is_multiselect">是否运行多选文件</param>
    /// <param name="is_readonly">控件是否只读</param>
    /// <exception cref="ConfigException"></exception>
    public void AddOpenFile(object binding_object, string property_path
        , string dialog_title = null, string dialog_filter = null, bool is_multiselect = false, bool is_readonly = false)
    {
        var pi = CheckPars(binding_object, property_path);
        // Single mode accepts string, and multi mode accepts List<string> or a type that can be
        // assigned to it.
        if (!is_multiselect)
            CheckBindingType(binding_object, property_path, "单选文件选择框控件只支持字符串类型进行绑定"
                , typeof(string));
        else
            CheckBindingType(binding_object, property_path, "多选文件选择框控件只支持字符串列表类型进行绑定"
                , typeof(List<string>));

        CreateControlOpenFile openFile = new CreateControlOpenFile();
        if (!string.IsNullOrEmpty(dialog_title))
            openFile.DialogTitle = dialog_title;
        if (!string.IsNullOrEmpty(dialog_filter))
            openFile.DialogFilter = dialog_filter;
        openFile.IsReadOnly = is_readonly;
        openFile.Multiselect = is_multiselect;


        // Only single mode is bound. Multi mode copies the list into the control below and writes
        // back in the change handler.
        if (!is_multiselect)
        {
            Binding binding = new Binding(property_path);
            binding.Source = binding_object;
            if (!ContentEnable || !pi.CanWrite)
                binding.Mode = BindingMode.OneWay;
            else
                binding.Mode = BindingMode.TwoWay;

            openFile.SetBinding(CreateControlOpenFile.SelectedFileNameProperty, binding);
        }
        else
        {
            // The existing files are copied once into DataList, the last one is shown as
            // SelectedFileName, and the list box is shown only when at least one file exists.
            // Later changes made directly to the property do not reach the control.
            var list = pi.GetValue(binding_object) as List<string>;
            if (list == null)
                list = new List<string>();
            if (list.Count > 0)
            {
                openFile.ShowBox = true;
                foreach (var item in list)
                {
                    openFile.DataList.Add(item);
                }
                openFile.SelectedFileName = list[list.Count - 1];
            }
        }
        // In single mode the binding has already updated the property, so the handler only
        // notifies. In multi mode it reads the property again, creates and stores a list if it is
        // null, and replaces its contents in place. For example, a reported [a, b] leaves the
        // property list as exactly [a, b], and the notification gets an array copy.
        openFile.SelectedFileChanged += (sender, file_list) =>
        {
            if (!is_multiselect)
            {
                ContentChangedNotification(openFile.SelectedFileName);
                return;
            }
            var list = pi.GetValue(binding_object) as List<string>;
            if (list == null)
            {
                list = new List<string>();
                pi.SetValue(binding_object, list);
            }
            list.Clear();
            list.AddRange(file_list);
            ContentChangedNotification(file_list.ToArray());
        };

        MainContent = openFile;
        PropertyPath = property_path;
        BindingObject = binding_object;
        // The separate type lets CheckValue treat the value as a list and lets CheckNecessary
        // count DataList entries.
        ControlType = is_multiselect ? ControlType.MultiOpenFile : ControlType.OpenFile;
    }
    #endregion

    #region 添加保存文件控件
    /// <summary>
    /// 添加保存文件控件
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="dialog_title">选择文件对话框标题</param>
    /// <param name="dialog_filter">文件过滤</param>
    /// <param name="is_readonly">是否只读</param>
    /// <param name="default_ext">默认扩展名</param>
    /// <param name="initial_directory">初始化目录</param>
    /// <exception cref="ConfigException"></exception>
    public void AddSaveFile(object binding_object, string property_path
        , string dialog_title = null, string dialog_filter = null, bool is_readonly = false, string default_ext = null, string initial_directory = null)
    {
        var pi = CheckPars(binding_object, property_path);
        CheckBindingType(binding_object, property_path, "文件保存框控件只支持字符串类型进行绑定", typeof(string));

        CreateControlSaveFile saveFile = new CreateControlSaveFile();
        if (!string.IsNullOrEmpty(dialog_title))
            saveFile.DialogTitle = dialog_title;
        if (!string.IsNullOrEmpty(dialog_filter))
            saveFile.DialogFilter = dialog_filter;
        if (!string.IsNullOrEmpty(default_ext))
            saveFile.DefaultExt = default_ext;
        if (!string.IsNullOrEmpty(initial_directory))
            saveFile.InitialDirectory = initial_directory;
        saveFile.IsReadOnly = is_readonly;

        Binding binding = new Binding(property_path);
        binding.Source = binding_object;
        if (!ContentEnable || !pi.CanWrite)
            binding.Mode = BindingMode.OneWay;
        else
            binding.Mode = BindingMode.TwoWay;

        // Two-way unless the panel or the property is not editable, so a chosen file name is
        // written straight into the property.
        saveFile.SetBinding(CreateControlSaveFile.SelectedFileNameProperty, binding);
        saveFile.SelectedFileChanged += (sender, v) =>
        {
            ContentChangedNotification(saveFile.SelectedFileName);
        };

        MainContent = saveFile;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.SaveFile;
    }
    #endregion

    #region 添加打开目录控件
    /// <summary>
    /// 添加打开目录控件
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="dialog_description">选择文件夹对话框显示的描述</param>
    /// <param name="show_new_folder_button">是否显示新建目录按钮</param>
    /// <param name="root_folder">用户可以选择的最上层文件夹</param>
    /// <param name="is_readonly">是否只读</param>
    public void AddOpenFolder(object binding_object, string property_path
        , string dialog_description = null, bool show_new_folder_button = true
        , Environment.SpecialFolder root_folder = Environment.SpecialFolder.Desktop, bool is_readonly = false)
    {
        var pi = CheckPars(binding_object, property_path);
        CheckBindingType(binding_object, property_path, "目录选择框控件只支持字符串类型进行绑定", typeof(string));

        CreateControlOpenFolder openFolder = new CreateControlOpenFolder();
        if (!string.IsNullOrEmpty(dialog_description))
            openFolder.Description = dialog_description;
        openFolder.ShowNewFolderButton = show_new_folder_button;
        // Applied even when the caller keeps the default, so the dialog is rooted at the desktop
        // unless another folder is given.
        openFolder.RootFolder = root_folder;
        openFolder.IsReadOnly = is_readonly;
        Binding binding = new Binding(property_path);
        binding.Source = binding_object;
        if (!ContentEnable || !pi.CanWrite)
            binding.Mode = BindingMode.OneWay;
        else
            binding.Mode = BindingMode.TwoWay;

        // Binds SelectedPath, the same value that the change notification and CheckNecessary read.
        openFolder.SetBinding(CreateControlOpenFolder.SelectedPathProperty, binding);
        openFolder.SelectedPathChanged += (sender, v) =>
        {
            ContentChangedNotification(openFolder.SelectedPath);
        };

        MainContent = openFolder;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.OpenFolder;
    }
    #endregion

    #region 添加标签
    /// <summary>
    /// 添加标签
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="style_key">样式</param>
    /// <param name="horizontal_alignment">水平对齐方式</param>
    /// <param name="font_size">输入字体大小</param>
    /// <param name="font_weight">输入字体粗细</param>
    /// <param name="font_family">输入字体</param>
    /// <param name="foreground">输出文本颜色</param>
    /// <param name="background">文本背景色</param>
    /// <exception cref="ConfigException"></exception>
    public void AddTextBlock(object binding_object, string property_path, string style_key = null
        , HorizontalAlignment horizontal_alignment = HorizontalAlignment.Left
        , double? font_size = null, Brush foreground = null, Brush background = null, string font_weight = null
        , string font_family = null)
    {
        var pi = CheckPars(binding_object, property_path);
        CheckBindingType(binding_object, property_path, "标签框控件只支持字符串类型进行绑定", typeof(string));

        TextBlock textbBlock = new System.Windows.Controls.TextBlock();
        if (pi != null)
        {
            // The text is copied once with no binding, so later changes to the property are not
            // shown by the label.
            textbBlock.Text = pi.GetValue(binding_object)?.ToString();
        }
        textbBlock.VerticalAlignment = VerticalAlignment.Stretch;
        textbBlock.HorizontalAlignment = horizontal_alignment;

        if (!string.IsNullOrEmpty(style_key))
        {
            // The key must be found in this control's Resources, or a ConfigException names the
            // missing style.
            if (!base.Resources.Contains(style_key))
                throw new ConfigException("资源中未发现【" + style_key + "】样式");

            textbBlock.Style = (Style)base.Resources[style_key];
        }

        if (background != null)
            textbBlock.Background = background;
        else
            textbBlock.Background = System.Windows.Media.Brushes.Transparent;
        if (font_size != null && font_size > 0)
            textbBlock.FontSize = font_size.Value;
        if (foreground != null)
            textbBlock.Foreground = foreground;

        if (!string.IsNullOrEmpty(font_weight))
        {
            // Looks up a public static property of FontWeights by exact, case-sensitive name; for
            // example, "Bold" gives FontWeights.Bold, and an unknown name throws ConfigException.
            var prop = typeof(FontWeights).GetProperty(font_weight
                , BindingFlags.Public | BindingFlags.Static | BindingFlags.GetProperty);
            if (prop == null)
                throw new ConfigException("FontWeights类中未找到【" + font_weight + "】名称的属性");
            textbBlock.FontWeight = (FontWeight)prop.GetValue(null);
        }

        if (!string.IsNullOrEmpty(font_family))
        {
            textbBlock.FontFamily = new FontFamily(font_family);
        }

        // A width of 0 makes later tooltip updates attach to the content. A Title that was set
        // before this call has already put its tooltip on g_title.
        TitleWidth = 0;

        MainContent = textbBlock;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.Label;
    }
    #endregion

    #region 添加自定义控件
    /// <summary>
    /// 添加自定义控件
    /// </summary>
    /// <param name="binding_object">绑定对象</param>
    /// <param name="property_path">绑定对象属性名</param>
    /// <param name="is_panel_mode">是否为面板模式</param>
    /// <exception cref="ConfigException"></exception>
    public void AddCustomControl(object binding_object, string property_path, bool is_panel_mode = false)
    {
        var pi = CheckPars(binding_object, property_path);
        // No type check is made: the property's current value becomes MainContent itself, and when
        // that value is null, pi.NewObject() supplies one.
        var d = pi.GetValue(binding_object);
        if (d == null)
            d = pi.NewObject();

        IsPanelMode = is_panel_mode;

        MainContent = d;
        PropertyPath = property_path;
        BindingObject = binding_object;
        ControlType = ControlType.CustomControl;
    }
    #endregion

    #region 检测要比较的值是否存在于集合中
    /// <summary>
    /// 检测要比较的值是否存在于集合中
    /// </summary>
    /// <param name="value">要检测的值</param>
    /// <returns></returns>
    public bool CheckValue(object value)
    {
        // A null PanelValue, such as a missing key or property, makes this check return false.
        var pv = PanelValue;
        if (value == null || pv == null)
            return false;

        // List-valued controls test membership. For example, a CheckComboBox list [1, 3] with the
        // value 3 gives true.
        if (ControlType == ControlType.CheckComboBox || ControlType == ControlType.MultiOpenFile)
        {
            var list = (IList)pv;
            return list.Contains(value);
        }
        else
        {
            // Other controls use the stored value's own Equals, which depends on type for boxed
            // numbers: a boxed int 3 compared with a long 3 gives false.
            return pv.Equals(value);
        }
    }
    #endregion

    #region 检测是否属性必填字段却却没有给出
    /// <summary>
    /// 检测是否属性必填字段却却没有给出
    /// </summary>
    /// <returns></returns>
    public bool CheckNecessary()
    {
        // A field that is not required always passes.
        if (!Necessary)
            return true;

        // A panel bound to a data route, or one that has no control of its own, is satisfied by a
        // chosen non-empty route, whatever its own control holds.
        if (IsFormBinding || MainContent == null)
            return !string.IsNullOrEmpty(BindingRoutePath);

        // Each control type is judged by what its editor holds now, not by the bound property.
        switch (ControlType)
        {
            case ControlType.TextBox:
                return !string.IsNullOrEmpty(((TextBox)MainContent).Text);
            case ControlType.PasswordBox:
                return !string.IsNullOrEmpty(((PasswordBox)MainContent).UnsafePassword);
            case ControlType.ComboBox:
                // A SelectedIndex of -1 means no selection, so the field is treated as empty.
                return ((System.Windows.Controls.ComboBox)MainContent).SelectedIndex >= 0;
            case ControlType.DatePicker:
                return ((DatePicker)MainContent).SelectedDate != null;
            case ControlType.DateTimePicker:
                return ((HandyControl.Controls.DateTimePicker)MainContent).SelectedDateTime != null;
            case ControlType.CheckComboBox:
                return ((CheckComboBox)MainContent).SelectedItems.Count > 0;
            case ControlType.IpAddressTextBox:
                var ipc = (CreateControlIpAddressTextBox)MainContent;
                // Every one of the four parts must be filled; an address missing any part counts
                // as empty.
                return ipc.Number1 != null && ipc.Number2 != null && ipc.Number3 != null && ipc.Number4 != null;
            case ControlType.OpenFile:
                return !string.IsNullOrEmpty(((CreateControlOpenFile)MainContent).SelectedFileName);
            case ControlType.MultiOpenFile:
                // Multi-file mode counts the files listed in the control, not SelectedFileName.
                return ((CreateControlOpenFile)MainContent).DataList.Count > 0;
            case ControlType.SaveFile:
                return !string.IsNullOrEmpty(((CreateControlSaveFile)MainContent).SelectedFileName);
            case ControlType.OpenFolder:
                return !string.IsNullOrEmpty(((CreateControlOpenFolder)MainContent).SelectedPath);
        }

        // Types not listed above, such as NumericUpDown, ToggleButton, Label and CustomControl,
        // always count as filled.
        return true;
    }
    #endregion

    #region 绑定类型检测
    /// <summary>
    /// Dictionaries are judged by the runtime type of the stored value, so a missing key or a null
    /// value fails. Class objects are judged by the declared property type. The check passes when
    /// any listed type is assignable from that type; for example, an int? property passes through
    /// typeof(int?), and a dictionary holding a boxed 5 has the runtime type int.
    /// </summary>
    private void CheckBindingType(object binding_object, string property_path, string err_msg, params Type[] types)
    {
        // An empty types list skips the check entirely.
        if (types.Length == 0)
            return;


        Type type = null;
        if (binding_object is ExpandoObject || binding_object is IDictionary<string, object>)
        {
            var values = (IDictionary<string, object>)binding_object;
            if (values.ContainsKey(property_path))
            {
                type = values[property_path]?.GetType();
            }
        }
        else
        {
            type = binding_object.GetType().GetProperty(property_path)?.PropertyType;
        }
        if (type != null)
        {
            foreach (Type t in types)
            {
                if (t.IsAssignableFrom(type))
                    return;
            }
        }

        throw new ConfigException(err_msg);
    }
    #endregion


    #region 获取主要内容控件
    /// <summary>
    /// 获取主要内容控件
    /// </summary>
    /// <returns></returns>
    public ContentControl GetMainContent()
    {
        // Returns the hosting ContentControl named content, not the editor stored in MainContent.
        return this.content;
    }
    #endregion

    #region 获取可视化内容控件
    /// <summary>
    /// 获取可视化内容控件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetVisualContent<T>() where T : FrameworkElement
    {
        // Searches only two levels: the direct ContentPresenter children of content, then their
        // direct children. It returns the first match of type T, or null when no such element
        // exists, for example before the content has been templated.
        var childCount = VisualTreeHelper.GetChildrenCount(this.content);
        for (int i = 0; i < childCount; i++)
        {
            var child = VisualTreeHelper.GetChild(this.content, i);
            if (child is System.Windows.Controls.ContentPresenter)
            {
                var presenterChildCount = VisualTreeHelper.GetChildrenCount(child);
                for (int j = 0; j < presenterChildCount; j++)
                {
                    var presenterChild = VisualTreeHelper.GetChild(child, j);
                    if (presenterChild is T)
                        return (T)presenterChild;
                }
            }
        }
        return default(T);
    }
    #endregion
    #endregion
}
