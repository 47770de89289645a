using System.Collections.Generic;
using Newtonsoft.Json;

namespace SydaTia.Models.Response
{
    /// <summary>
    /// Every reply of the web service: status "100" is success; on failure the message in Chinese
    /// and in English.
    /// </summary>
    public class SimpleResult
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("messageCH")]
        public string MessageCH { get; set; }

        [JsonProperty("messageEN")]
        public string MessageEN { get; set; }
    }

    public class ResultWithData<T> : SimpleResult
    {
        public T Data { get; set; }
    }

    public class ResultWithListData<T> : SimpleResult
    {
        public List<T> Data { get; set; }
    }

    /// <summary>
    /// One page of a list; pages count from 1.
    /// </summary>
    public class ResultWithListPagerData<T> : ResultWithListData<T>
    {
        public int PageIndex { get; set; }

        public int TotalPage { get; set; }
    }
}
