/*
 * Gives reflected properties and dictionary entries one read, write and create interface: with a
 * PropertyInfo it delegates to reflection, otherwise it reads and writes the entry named Name in
 * whatever dictionary is passed as obj.
 */
using System.Reflection;

#nullable disable

namespace ConfigCreate.Model;

/// <summary>
/// 仅为无法获取PropertyInfo的类型设计，包含一个PropertyInfo实现主体
/// </summary>
internal class MyPropertyInfo
{

    private PropertyInfo pinfo;
    private IDictionary<string, object> list;

    public bool CanWrite { get; } = true;

    public MyPropertyInfo(PropertyInfo pinfo)
    {
        this.pinfo = pinfo;
        this.PropertyType = pinfo.PropertyType;
        this.Name = pinfo.Name;
        this.CanWrite = pinfo.CanWrite;
    }

    public MyPropertyInfo(string name, IDictionary<string, object> list)
    {
        if (list != null)
        {
            this.PropertyType = list[name]?.GetType();
            if (this.PropertyType == null)
            {
                // When the stored value is null the type falls back to the entry under name plus
                // "-Type", e.g. "Port" uses "Port-Type".
                if (list.ContainsKey(name + "-Type"))
                    this.PropertyType = list[name + "-Type"] as Type;
            }
        }
        this.Name = name;
        this.list = list;
    }

    public Type PropertyType { get; }

    public string Name { get; }

    public object GetValue(object obj)
    {
        if (pinfo != null)
        {
            return pinfo.GetValue(obj);
        }
        if (list != null)
        {
            // For dictionary-backed entries obj must itself be a string-keyed dictionary; any
            // other obj reads null and is not written.
            if (obj is IDictionary<string, object> objlist)
            {
                return objlist[Name];
            }
        }
        return null;
    }
    public void SetValue(object obj, object value)
    {
        if (pinfo != null)
        {
            pinfo.SetValue(obj, value);
            return;
        }
        if (list != null)
        {
            if (obj is IDictionary<string, object> objlist)
            {
                objlist[Name] = value;
            }
        }
    }

    public object NewObject()
    {
        // Needs a non-null PropertyType with a parameterless constructor.
        return Activator.CreateInstance(PropertyType);
    }
}
