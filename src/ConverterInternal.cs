/*
 * Builds a configuration panel from an object by reflection. ConverterObject first copies values
 * saved in a JSON config file onto the object through RestoreBindingObject. It then walks the
 * object's public properties, turning each one marked with a CreateBase attribute into a control
 * via AddControls and attaching binding panels, role permissions, visibility links, edit
 * notifications and dock panels to it. Unmarked class-typed properties can be descended into
 * recursively, with missing instances created on the way. Visibility links are queued and resolved
 * only after the property loop, since they refer to other controls by header, group and property
 * name, and GetComboBoxDataList supplies combo items from an enum type or from a
 * List<ComboBoxData> property.
 */
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using ConfigCreate.Attributes;
using ConfigCreate.Controls;
using ConfigCreate.Model;
using Newtonsoft.Json;

namespace ConfigCreate;

public static partial class ConverterInternal
{
    /// <summary>
    /// 解释函数
    /// </summary>
    /// <param name="content">内容面板</param>
    /// <param name="obj">要解释的实例</param>
    /// <param name="errmsg">解释发生异常时的错误输出信息</param>
    /// <param name="scan_children">解释遇到字段引用类型时，是否继续深度解释【子类】及【递归孙类】</param>
    /// <param name="null_for_create">当继续深度解释【子类】时，如果子类实例变量是Null，设置此参数，为True时，将自动创建实例对象</param>
    /// <param name="config_file">
    /// 配置文件，如果有，在控件创建之前上级提供的配置文件，将加载配置信息，用于初始化控件,
    /// 系统执行完解释构建之后，还会把之后的数据变化直接反应到配置文件中.
    /// </param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="ConfigException"></exception>
    public static bool ConverterObject<T>(this ControlContentPanel content, T obj, out string errmsg,
        bool scan_children = true, bool null_for_create = true, string? config_file = null, Action? action = null)
        where T : class
    {
        if (content == null)
        {
            throw new ArgumentNullException(nameof(content));
        }

        if (obj == null)
        {
            throw new ConfigException("解释实例为Null");
        }

        // On a true return errmsg is empty; on false it holds the failing step's message prefixed
        // with one "name -> " per nesting level, e.g. a bad Port inside property Inner reads
        // "Inner -> Port -> ...".
        errmsg = string.Empty;
        // GetType gives the runtime type, so properties declared on a subclass of T are built too,
        // not just those of T.
        var obj_type = obj.GetType();

        // Visibility links collected here run only after the property loop, because the control
        // they point at may come from a property declared later in the type.
        var after_actions = new List<Func<(bool result, string msg)>>();
        // Saved values are written onto obj before any control is created, so controls start from
        // the restored values; nested objects reached by the recursion below get no config_file
        // and are not restored.
        RestoreBindingObject(obj, config_file);

        if (action != null)
        {
            // The optional action runs after the restore and before any control is built, so
            // whatever it does to obj is what the controls start from.
            action();
        }

        // Set once any property yields a control; the check and pre-completion hooks after the
        // loop are registered only in that case.
        var is_valid_object = false;
        foreach (var pi in obj_type.GetProperties())
        {
            if (!pi.CanRead) continue;
            var pitype = pi.PropertyType;
            var property_path = pi.Name;

            // An ignored property is skipped entirely, including the recursive descent in the else
            // branch.
            if (pi.GetCustomAttribute(typeof(CreateIgnoreAttribute), true) != null) continue;

            // Only the first CreateBase-derived attribute on a property is used; any further ones
            // are ignored.
            if (pi.GetCustomAttributes(typeof(CreateBaseAttribute), true).FirstOrDefault() is CreateBaseAttribute cbase)
            {
                var save_config = true;
                if (pi.GetCustomAttribute(typeof(CreateIgnoreSaveConfigAttribute), true) != null)
                {
                    save_config = false;
                }

                // AddControls is tri-state: false aborts the whole build with the path-prefixed
                // message, true means a control exists and the extra attributes below are applied,
                // and null means no builder matched, so the property gets no control and is
                // otherwise passed over.
                var controlResult = AddControls(content, obj, cbase, obj_type, pitype, property_path, save_config, out errmsg);
                if (controlResult == false)
                {
                    errmsg = $"{property_path} -> {errmsg}";
                    return false;
                }

                if (controlResult == true)
                {
                    var header_name = cbase.HeaderName;
                    var group_name = cbase.GroupName;

                    is_valid_object = true;
                    if (!SetBindingPanel(content, obj, obj_type, pi, property_path, header_name, group_name,
                            save_config, ref errmsg))
                    {
                        errmsg = property_path + " -> " + errmsg;
                        return false;
                    }


                    //角色权限
                    foreach (CreateRolePermissionConrolAttribute item in pi.GetCustomAttributes(
                                 typeof(CreateRolePermissionConrolAttribute), true))
                    {
                        content.SetRolePermissionPanel(header_name, group_name, property_path, item.RoleName,
                            item.PermissionType);
                    }

                    //组角色权限
                    foreach (CreateRolePermissionGroupAttribute item in pi.GetCustomAttributes(
                                 typeof(CreateRolePermissionGroupAttribute), true))
                    {
                        content.SetRolePermissionGroup(header_name, group_name, item.RoleName,
                            item.PermissionType);
                    }

                    //页角色权限
                    foreach (CreateRolePermissionHeaderAttribute item in pi.GetCustomAttributes(
                                 typeof(CreateRolePermissionHeaderAttribute), true))
                    {
                        content.SetRolePermissionHeader(header_name, item.RoleName, item.PermissionType);
                    }

                    // Each visibility attribute links this property's control (the target) to a
                    // relevance control; that control's header and group default to this
                    // property's own and are replaced only by non-empty Relevance names, e.g.
                    // header "A", group "G1" and RelevanceGroupName "G2" look for
                    // RelevancePropertieName in A/G2.
                    foreach (var item in pi.GetCustomAttributes(typeof(CreateVisibilityPanelAttribute), true))
                    {
                        var vpanel = (CreateVisibilityPanelAttribute)item;
                        var hname = header_name;
                        var gname = group_name;

                        if (!string.IsNullOrEmpty(vpanel.RelevanceHeaderName))
                        {
                            hname = vpanel.RelevanceHeaderName;
                        }

                        if (!string.IsNullOrEmpty(vpanel.RelevanceGroupName))
                        {
                            gname = vpanel.RelevanceGroupName;
                        }

                        // hname, gname and vpanel are declared inside the loop body, so each
                        // queued closure keeps its own values rather than those of the last
                        // iteration.
                        after_actions.Add(() =>
                        {
                            var rs = content.SetVisibilityPanel(
                                header_name,
                                group_name,
                                //目标
                                property_path,
                                //可见性目标
                                hname,
                                gname,
                                vpanel.RelevancePropertieName,
                                vpanel.CheckValue,
                                vpanel.IsReversal
                            );

                            // False means no control was found at
                            // hname/gname/RelevancePropertieName; the message is returned rather
                            // than thrown so the loop after the properties can stop with errmsg.
                            if (!rs)
                            {
                                return (false, $"{property_path} -> 未找到目标控件【{hname} - {gname} - {vpanel.RelevancePropertieName}】");
                            }

                            return (true, string.Empty);
                        });
                    }

                    // The group given by hname and gname, which default to this property's header
                    // and group unless CheckHeaderName or CheckGroupName is non-empty, is passed
                    // first and this property's own location after it; a false result is reported
                    // as that group not being found.
                    foreach (var item in pi.GetCustomAttributes(typeof(CreateVisibilityGroupAttribute), true))
                    {
                        var vgroup = (CreateVisibilityGroupAttribute)item;
                        var hname = header_name;
                        var gname = group_name;

                        if (!string.IsNullOrEmpty(vgroup.CheckHeaderName))
                        {
                            hname = vgroup.CheckHeaderName;
                        }

                        if (!string.IsNullOrEmpty(vgroup.CheckGroupName))
                        {
                            gname = vgroup.CheckGroupName;
                        }

                        after_actions.Add(() =>
                        {
                            var rs = content.SetVisibilityGroup(
                            hname,
                            gname,

                            header_name,
                            group_name,
                            property_path,
                            vgroup.CheckValue,
                            vgroup.IsReversal
                            );

                            if (!rs)
                            {
                                return (false, $"{property_path} -> 未找到目标组【{hname} - {gname}】");
                            }

                            return (true, string.Empty);
                        });
                    }

                    // GetCustomAttribute expects at most one edit-notification attribute and
                    // throws AmbiguousMatchException when it finds several; its Definition is
                    // attached at once.
                    if (pi.GetCustomAttribute(typeof(CreateEditNotificationPanelAttribute), true) is CreateEditNotificationPanelAttribute definition)
                    {
                        content.SetEditNotificationPanel(header_name, group_name, property_path, definition.Definition);
                    }

                    // Group docking is set for this property's header and group, then every
                    // CreateDockPanel attribute adds a dock panel under this header by its key,
                    // each with its own dock side, size and parent key.
                    if (pi.GetCustomAttribute(typeof(CreateDockPanelGroup), true) is CreateDockPanelGroup cdpgroup)
                    {
                        content.SetDockPanelGroup(header_name, group_name, cdpgroup.Dock, cdpgroup.GroupWidth, cdpgroup.GroupHeight, cdpgroup.ParentKey);
                    }

                    foreach (CreateDockPanel dpitem in pi.GetCustomAttributes(typeof(CreateDockPanel), true))
                    {
                        content.AddDockPanel(header_name, dpitem.DockPanelKey, dpitem.Dock, dpitem.Width, dpitem.Height, dpitem.ParentKey);
                    }
                }
            }
            else if (scan_children)
            {
                //检查引用类型  
                //排除string | List
                if (pitype.IsClass &&
                    !pitype.Equals(typeof(string)) &&
                    !pitype.IsGenericType &&
                    !pitype.IsArray)
                {
                    // Only non-string, non-generic, non-array classes are descended into, so lists
                    // and arrays are never walked; a null value with null_for_create set is
                    // replaced by a new instance stored back on obj, which needs a parameterless
                    // constructor and a setter or the reflection call throws.
                    var pitype_value = pi.GetValue(obj);
                    if (pitype_value == null && null_for_create)
                    {
                        pitype_value = Activator.CreateInstance(pitype);
                        pi.SetValue(obj, pitype_value);
                    }

                    if (pitype_value != null)
                    {
                        // The nested call inherits scan_children and null_for_create but not
                        // config_file or action, and it resolves its own deferred visibility links
                        // before returning.
                        if (ConverterObject(content, pitype_value, out errmsg,
                                scan_children, null_for_create) == false)
                        {
                            errmsg = property_path + " -> " + errmsg;
                            return false;
                        }
                    }
                }
            }
        }


        if (is_valid_object)
        {
            // Both hooks are taken from the object returned by content.GetSetObject(obj), cast to
            // the interface, and are added only after all of this object's controls exist.
            if (obj is ICheckParameters)
            {
                content.AddSelfCheckFunc(((ICheckParameters)content.GetSetObject(obj)).CheckParametersValid);
            }

            if (obj is IPreCompletion)
            {
                content.AddPreCompletion(((IPreCompletion)content.GetSetObject(obj)).Completion);
            }
        }

        // Deferred links run in the order they were queued; the first failure sets errmsg and
        // returns false, leaving the rest unrun and the controls already added in place.
        if (after_actions.Count > 0)
        {
            foreach (var after_action in after_actions)
            {
                var (result, msg) = after_action();

                if (!result)
                {
                    errmsg = msg;
                    return false;
                }
            }

            after_actions.Clear();
        }
        after_actions = null;
        return true;
    }



    /// <summary>
    /// 恢复绑定对象
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="config_file"></param>
    public static void RestoreBindingObject(object obj, string? config_file)
    {
        // Nothing happens when config_file is null, empty or names no existing file; otherwise the
        // file is read as a JSON list of GroupHeaderObject with date parsing turned off, so
        // date-like text arrives as strings rather than DateTime values.
        Type obj_type = obj.GetType();
        //如果有配置，将配置加载到控件
        if (!string.IsNullOrEmpty(config_file))
        {
            if (File.Exists(config_file))
            {
                // The key is the GroupHeader struct, whose default equality compares HeaderName,
                // GroupName and ControlName; for duplicate keys the later entry wins because the
                // indexer overwrites.
                var dic_value = new Dictionary<Model.GroupHeader, object>();
                var entries = JsonConvert.DeserializeObject<List<Model.GroupHeaderObject>>(File.ReadAllText(config_file),
                    new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                // A file holding JSON null gives null entries and an empty dictionary, so no
                // property is restored; malformed JSON makes JsonConvert throw to the caller.
                if (entries != null)
                {
                    foreach (var item in entries)
                    {
                        dic_value[item.GroupHeader] = item.Value;
                    }

                    entries.Clear();
                    entries = null;
                }

                foreach (PropertyInfo pi in obj_type.GetProperties())
                {
                    // Only readable and writable properties carrying a CreateBase attribute are
                    // restored, matched by header, group and property name, e.g. HeaderName "Net",
                    // GroupName "Tcp" and property Port look up key (Net, Tcp, Port); ignore
                    // attributes are not checked here and nested objects are not visited.
                    if (!pi.CanRead || !pi.CanWrite) continue;
                    var pitype = pi.PropertyType;
                    var property_path = pi.Name;

                    if (pi.GetCustomAttributes(typeof(CreateBaseAttribute), true).FirstOrDefault() is CreateBaseAttribute cbase)
                    {
                        var gh = new GroupHeader(cbase.HeaderName, cbase.GroupName, property_path);
                        if (dic_value.ContainsKey(gh))
                        {
                            var value = dic_value[gh];
                            SetBindingObjectValue(obj, obj_type, pitype, pi, property_path, value);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Returns true when the property has no CreateBindingPanelAttribute. Otherwise
    /// BindingDataPropertyName must name a property of obj, whose current value, possibly null, is
    /// read once now and handed to AddOrSetBindingPanel with the attribute's default binding,
    /// switch-button flag and a fixed default title; any failed check returns false with errmsg.
    /// </summary>
    private static bool SetBindingPanel(ControlContentPanel content, object obj, Type obj_type, PropertyInfo pi,
        string property_path, string header_name, string group_name, bool save_config, ref string errmsg)
    {
        if (pi.GetCustomAttribute(typeof(CreateBindingPanelAttribute), true) is CreateBindingPanelAttribute cbp)
        {
            if (string.IsNullOrEmpty(cbp.BindingDataPropertyName))
            {
                errmsg = $"[CreateBindingPanelAttribute]属性中的定义的“BindingDataPropertyName”属性为空，必须设置此属性来为绑定提供数据源";
                return false;
            }

            var bpi = obj_type.GetProperty(cbp.BindingDataPropertyName);
            if (bpi == null)
            {
                errmsg = $"[CreateBindingPanelAttribute]属性中的定义属性名为“{cbp.BindingDataPropertyName}”的属性不存在";
                return false;
            }

            // Type matching is exact: only Func<object, GroupHeader, List<BindingData>> or
            // List<BindingData> is accepted, so a property typed as a subclass or interface falls
            // to the error branch.
            if (bpi.PropertyType.Equals(typeof(Func<object, GroupHeader, List<BindingData>>)))
            {
                var callback =
                    bpi.GetValue(obj) as Func<object, GroupHeader, List<BindingData>>;

                content.AddOrSetBindingPanel(header_name, group_name,
                    property_path, string.Empty,
                    callback,
                    cbp.DefaultBinding, cbp.ShowSwitchButton, "未设置标题", null, null,null,null,save_config);
            }
            else if (bpi.PropertyType.Equals(typeof(List<BindingData>)))
            {
                var list = bpi.GetValue(obj) as List<BindingData>;

                content.AddOrSetBindingPanel(header_name, group_name,
                    property_path, string.Empty,
                    list,
                    cbp.DefaultBinding, cbp.ShowSwitchButton, "未设置标题",null,null, null, null, save_config);
            }
            else
            {
                errmsg = $"[CreateBindingPanelAttribute]属性中的定义属性名为“{cbp.BindingDataPropertyName}”的属性的类型不符合";
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// Maps the property's CreateBase attribute to one content.Add call, passing obj, the property
    /// path and the attribute's layout settings. Returns true after adding a control, false with
    /// errmsg when the attribute names a missing or wrongly typed helper property, and null when
    /// the attribute matches no branch.
    /// </summary>
    private static bool? AddControls(ControlContentPanel content,
        object obj,
        CreateBaseAttribute cbase,
        Type obj_type,
        Type pitype,
        string property_path,
        bool save_config,
        out string errmsg)
    {
        errmsg = string.Empty;
        if (cbase is CreateTextBoxAttribute ctext)
        {
            content.AddTextBox(
                ctext.HeaderName,
                ctext.GroupName,
                obj,
                property_path,
                ctext.Title,
                ctext.Placeholder,
                ctext.TextLenght,
                ctext.ShowClearButton,
                ctext.IsReadonly,
                ctext.IsMultiline,
                ctext.Height,
                ctext.GetGroupIndex,
                ctext.GetHeaderIndex,
                ctext.Necessary,
                ctext.Remark,
                save_config
            );

            return true;
        }
        else if (cbase is CreateNumericAttribute cni)
        {
            // When ValidationRule is set it must name a property of obj declared exactly as
            // ValidationRule, whose value, possibly null, becomes the numeric control's rule; an
            // empty name passes no rule.
            System.Windows.Controls.ValidationRule? valid = null;
            if (!string.IsNullOrEmpty(cni.ValidationRule))
            {
                var valid_property = obj_type.GetProperty(cni.ValidationRule);
                if (valid_property == null)
                {
                    errmsg = $"[CreateNumericAttribute]定义属性名【{cni.ValidationRule}】的属性不存在";
                    return false;
                }

                if (!valid_property.PropertyType.Equals(typeof(System.Windows.Controls.ValidationRule)))
                {
                    errmsg = $"[CreateNumericAttribute]定义属性【{cni.ValidationRule}】的类型不是“ValidationRule”";
                    return false;
                }

                valid = (System.Windows.Controls.ValidationRule?)valid_property.GetValue(obj);
            }

            content.AddNumeric(
            cni.HeaderName,
                cni.GroupName,
                obj,
                property_path,
                cni.Title,
                cni.Placeholder,
                cni.Places,
                cni.Increment,
                cni.MaxValue,
                cni.MinValue,
                cni.ValueFormat,
                cni.ShowClearButton,
                cni.IsReadonly,
                valid,
                cni.GetGroupIndex,
                cni.GetHeaderIndex,
                cni.Necessary,
                cni.Remark,
                save_config
            );
            return true;
        }
        else if (cbase is CreateToggleButtonAttribute ctb)
        {
            content.AddToggleButton(
                ctb.HeaderName,
                ctb.GroupName,
                obj,
                property_path,
                ctb.Title,
                ctb.CheckedText,
                ctb.UnCheckedText,
                ctb.GetGroupIndex,
                ctb.GetHeaderIndex,
                ctb.Necessary,
                ctb.Remark,
                save_config
            );
            return true;
        }
        else if (cbase is CreatePasswordBoxAttribute cpwd)
        {
            content.AddPasswordBox(cpwd.HeaderName,
                cpwd.GroupName,
                obj,
                property_path,
                cpwd.Title,
                cpwd.Placeholder,
                cpwd.PasswordLength,
                cpwd.ShowEyeButton,
                cpwd.ShowClearButton,
                cpwd.PasswordChar,
                cpwd.GetGroupIndex,
                cpwd.GetHeaderIndex,
                cpwd.Necessary,
                cpwd.Remark,
                save_config
            );
            return true;
        }
        else if (cbase is CreateMultipleComboBoxAttribute cmul)
        {
            // This branch has to come before the CreateComboBoxAttribute branch: cmul is passed
            // below as a CreateComboBoxAttribute, so it derives from that type and would otherwise
            // be taken by the single-choice branch.
            List<ComboBoxData>? item_list = null;
            // The property must be a generic type named List`1, and its element type drives the
            // items, e.g. a List<Mode> property for an enum Mode lists every Mode value.
            if (!pitype.IsGenericType || pitype.Name != "List`1")
            {
                errmsg = "[CreateMultipleComboBoxAttribute]属性类型必须为List<T>";
                return false;
            }

            if (!GetComboBoxDataList(obj, obj_type, pitype.GenericTypeArguments[0], cmul,
                    nameof(CreateMultipleComboBoxAttribute), out item_list, out errmsg))
            {
                return false;
            }


            content.AddMultipleComboBox(
                cmul.HeaderName,
                cmul.GroupName,
                obj,
                property_path,
                cmul.Title,
                pitype.GenericTypeArguments[0],
                item_list,
                cmul.ShowSelectAllButton,
                cmul.ShowClearButton,
                cmul.GetGroupIndex,
                cmul.GetHeaderIndex,
                cmul.Necessary,
                cmul.Remark,
                save_config
            );

            return true;
        }
        else if (cbase is CreateComboBoxAttribute ccommbox)
        {
            List<ComboBoxData>? item_list = null;
            // For a single combo box the property type itself drives the items, so an enum
            // property needs no ItemListPropertyName.
            if (!GetComboBoxDataList(obj, obj_type, pitype, ccommbox,
                    nameof(CreateComboBoxAttribute), out item_list, out errmsg))
            {
                return false;
            }

            content.AddComboBox(
                ccommbox.HeaderName,
                ccommbox.GroupName,
                obj,
                property_path,
                ccommbox.Title,
                pitype,
                item_list,
                ccommbox.GetGroupIndex,
                ccommbox.GetHeaderIndex,
                ccommbox.Necessary,
                ccommbox.Remark,
                save_config
            );


            return true;
        }
        else if (cbase is CreateDatePickerAttribute cdpicker)
        {
            content.AddDatePicker(
                cdpicker.HeaderName,
                cdpicker.GroupName,
                obj,
                property_path,
                cdpicker.Title,
                cdpicker.GetGroupIndex,
                cdpicker.GetHeaderIndex,
                cdpicker.Necessary,
                cdpicker.Remark,
                save_config
            );

            return true;
        }
        else if (cbase is CreateDateTimePickerAttribute cdatetime)
        {
            content.AddDateTimePicker(
                cdatetime.HeaderName,
                cdatetime.GroupName,
                obj,
                property_path,
                cdatetime.Title,
                cdatetime.DateTimeFormat,
                cdatetime.GetGroupIndex,
                cdatetime.GetHeaderIndex,
                cdatetime.Necessary,
                cdatetime.Remark,
                save_config
            );

            return true;
        }
        else if (cbase is CreateIpAddressTextBoxAttribute cpaddress)
        {
            content.AddIpAddressTextBox(
                cpaddress.HeaderName,
                cpaddress.GroupName,
                obj,
                property_path,
                cpaddress.Title,
                cpaddress.IsReadOnly,
                cpaddress.GetGroupIndex,
                cpaddress.GetHeaderIndex,
                cpaddress.Necessary,
                cpaddress.Remark,
                save_config
            );

            return true;
        }
        else if (cbase is CreateOpenFileAttribute copenfile)
        {
            content.AddOpenFile(
                copenfile.HeaderName,
                copenfile.GroupName,
                obj,
                property_path,
                copenfile.Title,
                copenfile.DialogTitle,
                copenfile.DialogFilter,
                copenfile.IsMultiselect,
                copenfile.IsReadonly,
                copenfile.GetGroupIndex,
                copenfile.GetHeaderIndex,
                copenfile.Necessary,
                copenfile.Remark,
                save_config
            );
            return true;
        }
        else if (cbase is CreateSaveFileAttribute csavefile)
        {
            content.AddSaveFile(
                csavefile.HeaderName,
                csavefile.GroupName,
                obj,
                property_path,
                csavefile.Title,
                csavefile.DialogTitle,
                csavefile.DialogFilter,
                csavefile.IsReadonly,
                csavefile.DefaultExt,
                csavefile.InitialDirectory,
                csavefile.GetGroupIndex,
                csavefile.GetHeaderIndex,
                csavefile.Necessary,
                csavefile.Remark,
                save_config
            );
            return true;
        }
        else if (cbase is CreateOpenFolderAttribute copenfolder)
        {
            content.AddOpenFolder(
                copenfolder.HeaderName,
                copenfolder.GroupName,
                obj,
                property_path,
                copenfolder.Title,
                copenfolder.DialogDescription,
                copenfolder.ShowNewFolderButton,
                copenfolder.RootFolder,
                copenfolder.IsReadonly,
                copenfolder.GetGroupIndex,
                copenfolder.GetHeaderIndex,
                copenfolder.Necessary,
                copenfolder.Remark,
                save_config);
            return true;

        }
        else if (cbase is CreateTextBlockAttribute ctextblock)
        {
            content.AddTextBlock(
                ctextblock.HeaderName,
                ctextblock.GroupName,
                obj,
                property_path,
                ctextblock.StyleKey,
                ctextblock.HorizontalAlignment,
                ctextblock.FontSize,
                ctextblock.Foreground,
                ctextblock.Background,
                ctextblock.FontWeight,
                ctextblock.FontFamily,
                ctextblock.GetGroupIndex,
                ctextblock.HeaderIndex,
                ctextblock.Remark,
                save_config
            );
            return true;
        }
        else if (cbase is CreateCustomControlAttribute ccustom)
        {
            content.AddCustomControl(ccustom.HeaderName, ccustom.GroupName, obj, property_path, ccustom.Title, ccustom.GroupIndex, ccustom.GetHeaderIndex, ccustom.Remark, save_config);
            return true;
        }

        // Reached for any other CreateBase attribute; ConverterObject treats null as no control
        // rather than as an error.
        return null;
    }


    /// <summary>
    /// For an enum, every value from Enum.GetValues becomes one item named by the
    /// ComboBoxItemNameAttribute on its field, else by the value's own name, e.g. enum Mode with
    /// fields Auto and Manual, where only Manual carries ItemName "Manual mode", gives ("Auto",
    /// Auto) and ("Manual mode", Manual). Otherwise ItemListPropertyName must name a property
    /// declared exactly as List&lt;ComboBoxData&gt;; the list it holds is returned as is, and a
    /// null value becomes a new empty list.
    /// </summary>
    private static bool GetComboBoxDataList(object obj, Type obj_type, Type pitype, CreateComboBoxAttribute cbox,
        string name, out List<ComboBoxData>? tl, out string errmsg)
    {
        errmsg = string.Empty;
        tl = null;
        if (pitype.IsEnum)
        {
            tl = new List<ComboBoxData>();
            foreach (var item in Enum.GetValues(pitype))
            {
                if (item != null)
                {
                    // The enum field is found by the value's name so that attributes declared on
                    // it can be read.
                    var info = pitype.GetField(item.ToString() ?? string.Empty);
                    if (info != null && info.GetCustomAttribute(typeof(ComboBoxItemNameAttribute)) != null)
                    {
                        if (info.GetCustomAttribute(typeof(ComboBoxItemNameAttribute)) is ComboBoxItemNameAttribute att)
                        {
                            tl.Add(new ComboBoxData(att.ItemName, item));
                        }
                    }
                    else
                    {
                        tl.Add(new ComboBoxData(item.ToString() ?? string.Empty, item));
                    }
                }
            }
        }
        else
        {
            if (string.IsNullOrEmpty(cbox.ItemListPropertyName))
            {
                errmsg = $"[{name}]属性不是枚举类型必须得设置【ItemListPropertyName】属性";
                return false;
            }

            var bpi = obj_type.GetProperty(cbox.ItemListPropertyName);
            if (bpi == null)
            {
                errmsg = $"[{name}]定义属性名【{cbox.ItemListPropertyName}】的属性不存在";
                return false;
            }

            if (!bpi.PropertyType.Equals(typeof(List<ComboBoxData>)))
            {
                errmsg = $"[{name}]定义属性【{cbox.ItemListPropertyName}】的类型不是“List<ComboBoxData>”";
                return false;
            }

            tl = (List<ComboBoxData>?)bpi.GetValue(obj) ?? new List<ComboBoxData>();
        }

        return true;
    }
}
