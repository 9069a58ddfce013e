/*
 * Keeps a titled group of CreateControlBasePanel items in an observable collection, answers
 * per-role permission checks from a dictionary keyed by RolePermissionType, and gives each
 * instance an id from a static counter. The constructor pre-increments that counter with
 * Interlocked, so calling ResetGroupId before a page is rebuilt makes numbering start again at 1.
 * On its first load, a group whose Header is empty takes its expander out of the root grid and
 * shows the bordered panel b_group instead.
 */
using HandyControl.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace ConfigCreate.Controls
{
    /// <summary>
    /// CreateControlGroup.xaml 的交互逻辑
    /// </summary>
    public partial class CreateControlGroup : UserControl
    {
        /// <summary>
        /// The default header is not empty, so the expander-to-border swap in root_Loaded only
        /// happens when a caller sets Header to null or an empty string.
        /// </summary>
        public static DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(string), typeof(CreateControlGroup), new FrameworkPropertyMetadata("杂项"));

        public static DependencyProperty IsExpandedProperty = DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(CreateControlGroup), new FrameworkPropertyMetadata(true));



        /// <summary>
        /// AddControlPanel, RemoveControlPanel and CelarControlPanel only forward to this
        /// collection, so anything bound to it sees each change.
        /// </summary>
        public ObservableCollection<CreateControlBasePanel> Items { get; set; } = new ObservableCollection<CreateControlBasePanel>();
        /// <summary>
        /// 允许存在多个权限角色, 当RolePermission中存在对应的key时, 登录的角色需在列表中才可访问
        /// </summary>
        internal ConcurrentDictionary<RolePermissionType, HashSet<string>> RolePermission { get; } = new ConcurrentDictionary<RolePermissionType, HashSet<string>>();

        //页面刷新重置id为0
        internal static long group_id = 0;
        /// <summary>
        /// 重置组件ID数值
        /// </summary>
        public static void ResetGroupId()
        {
            // Groups already built keep their ids, and the next group constructed after the reset
            // gets id 1.
            CreateControlGroup.group_id = 0;
        }

        public CreateControlGroup()
        {
            InitializeComponent();
            // Increment returns the new value, so the first group gets 1 and two groups built at
            // the same time never get the same id.
            this.GroupId = Interlocked.Increment(ref group_id);
        }
        //未初始化
        bool is_init = true;
        public int GroupIndex { get; set; } = int.MaxValue;
        public long GroupId { get; }
        public string ParentKey { get; set; }
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// 检查是否有权限
        /// </summary>
        /// <param name="type"></param>
        /// <param name="role_name">登录者的角色权限</param>
        /// <returns></returns>
        internal bool CheckRolePermission(RolePermissionType type, string role_name)
        {
            // A null or empty role name passes every check, whatever RolePermission holds.
            if (string.IsNullOrEmpty(role_name))
            {
                return true;
            }
            // Only permission types that have an entry restrict access; for example, with
            // {"admin"} stored for a type, "admin" gets true, "guest" false and "" true.
            if (!this.RolePermission.TryGetValue(type, out var roles))
            {
                //没有当前权限配置
                return true;
            }
            // The set uses the default string comparer, so the match is case-sensitive.
            return roles.Contains(role_name);
        }
        /// <summary>
        /// 添加组件
        /// </summary>
        /// <param name="panel"></param>
        public void AddControlPanel(CreateControlBasePanel panel)
        {
            Items.Add(panel);
        }

        /// <summary>
        /// 移除组件
        /// </summary>
        /// <param name="panel"></param>
        public void RemoveControlPanel(CreateControlBasePanel panel)
        {
            Items.Remove(panel);
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void CelarControlPanel()
        {
            Items.Clear();
        }

        private void root_Loaded(object sender, RoutedEventArgs e)
        {
            // is_init is cleared only inside the empty-header branch, so a titled group repeats
            // this check on every Loaded without effect, while an empty-header group swaps exactly
            // once and never adds b_group twice.
            if (is_init)
            {
                if (string.IsNullOrEmpty(this.Header))
                {
                    is_init = false;
                    this.g_root.Children.Remove(expander);
                    // The expander's content is released before b_group is put straight into
                    // g_root.
                    this.expander.Content = null;

                    this.g_root.Children.Add(b_group);
                    this.b_group.BorderThickness = new Thickness(1);
                    this.b_group.CornerRadius = new CornerRadius(4);
                }
            }
        }
    }
}
