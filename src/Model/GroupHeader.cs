/*
 * Identifies one saved control by header, group and control name under the JSON keys HN, GN and
 * CN; default struct equality compares all three fields.
 */
using Newtonsoft.Json;

namespace ConfigCreate.Model;

public struct GroupHeader
{
    /// <summary>
    /// 标题
    /// </summary>
    [JsonProperty("HN")]
    public string HeaderName;

    /// <summary>
    /// 组名
    /// </summary>
    [JsonProperty("GN")]
    public string GroupName;

    /// <summary>
    /// 控件名
    /// </summary>
    [JsonProperty("CN")]
    public string ControlName;

    public GroupHeader(string header, string group, string control_name)
    {
        HeaderName = header;
        GroupName = group;
        ControlName = control_name;
    }
}
