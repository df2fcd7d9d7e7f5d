/*
 * Plain data shapes for JSON exchanged with a server, mapped by Json.NET through the JsonProperty
 * names. TokenData and ErrorData both carry an integer error code and a message, and TokenData
 * adds an id. SyncTable names a table and carries column lists with lists of string lists for
 * updates and deletes.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.IO.IsolatedStorage;
using System.Windows;
using Microsoft.Phone.Shell;
using Newtonsoft.Json;

namespace PrideMex.Helpers
{
    /// <summary>
    /// 网络连接Tocken数据
    /// </summary>
    public class TokenData
    {
        /// <summary>
        /// The empty constructor lets Json.NET create an instance before it fills the properties.
        /// </summary>
        public TokenData()
        {

        }

        [JsonProperty("error")]
        public int Error { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
        
        [JsonProperty("id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// 同步消息体
    /// </summary>
    public class ErrorData
    {
        public ErrorData()
        {

        }

        [JsonProperty("error")]
        public int Error { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// 同步表格
    /// </summary>
    public class SyncTable
    {
        public SyncTable()
        {

        }

        [JsonProperty("table_name")]
        public string TableName { get; set; }

        [JsonProperty("update_columns")]
        public List<string> UpdateColumns { get; set; }

        [JsonProperty("update_data")]
        public List<List<string>> UpdateData { get; set; }

        [JsonProperty("delete_columns")]
        public List<string> DeleteColumns { get; set; }

        [JsonProperty("delete_data")]
        public List<List<string>> DeleteData { get; set; }
    }
}
