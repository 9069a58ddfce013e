/*
 * One saved config entry: a control's GroupHeader under key GH and its stored value under V.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ConfigCreate.Model;

public class GroupHeaderObject
{
    /// <summary>
    /// 标题及组唯一标识
    /// </summary>
    [JsonProperty("GH")]
    public GroupHeader GroupHeader { get; set; }

    //保存的值
    [JsonProperty("V")]
    public object Value { get; set; }
}
