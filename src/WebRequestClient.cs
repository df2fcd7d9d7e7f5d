/*
 * Sends an HTTP GET or a form-encoded POST and hands the response body, or a failure, back on the
 * UI dispatcher. SendGet asks for the response directly, while SendPost first opens the request
 * stream, where RequestCallBack writes the form fields before it asks for the response. Both paths
 * end in ResponseCallBack, which reads the whole body as a string. The request being sent is held
 * in _req, and the callbacks read it back through the instance passed as async state. Callers fill
 * GetFormData before SendPost and attach handlers with AddCompleted and AddFailed before sending.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

/// <summary>
/// 平台数据上下文
/// </summary>
/// 
public sealed class WebRequestClient
{
    #region 初始数据
    /// <summary>
    /// 网站请求
    /// </summary>
    private HttpWebRequest _req;

    /// <summary>
    /// Form fields for a POST, mapping each key to its unencoded value; GetFormData hands out this
    /// live dictionary.
    /// </summary>
    private Dictionary<string, string> _args;

    /// <summary>
    /// 构造函数
    /// </summary>
    public WebRequestClient()
    {
        this._args = new Dictionary<string, string>();
    }

    private HttpWebRequest GetRequest()
    {
        return this._req;
    }

    private void SetRequest(HttpWebRequest value)
    {
        this._req = value;
    }

    public Dictionary<string,string> GetFormData()
    {
        return this._args;
    }
    private void SetFormData(Dictionary<string,string> value)
    {
        this._args = value;
    }

    #endregion

    #region 常用函数
    /// <summary>
    /// 查询错误处理事件
    /// </summary>
    private EventHandler<EventArgs> _onQueryFailed;
    /// <summary>
    /// 绑定查询错误事件
    /// </summary>
    /// <param name="value"></param>
    public void AddFailed(EventHandler<EventArgs> value)
    {
        //绑定实体查询完成事件
        var handler = this._onQueryFailed;
        // Lock-free subscribe: it retries the combine-and-swap until no other thread changed the
        // field between the read and the exchange.
        EventHandler<EventArgs> comparand;
        do
        {
            comparand = handler;
            var value2 = (EventHandler<EventArgs>)Delegate.Combine(comparand, value);
            handler = System.Threading.Interlocked.CompareExchange(ref this._onQueryFailed, value2, comparand);
        }
        while (handler != comparand);
    }
    public void RemoveFailed(EventHandler<EventArgs> value)
    {
        //解除绑定实体查询完成事件
        var handler = this._onQueryFailed;
        EventHandler<EventArgs> comparand;
        do
        {
            comparand = handler;
            var value2 = (EventHandler<EventArgs>)Delegate.Remove(comparand, value);
            handler = System.Threading.Interlocked.CompareExchange(ref this._onQueryFailed, value2, comparand);
        }
        while (handler != comparand);
    }

    /// <summary>
    /// 触发查询错误事件
    /// </summary>
    private void DoQueryFailed(Exception ex)
    {
        // With a failure handler, the exception is swallowed and the handlers get null event args,
        // so the cause does not reach them. With none, the exception is thrown again on the
        // calling thread, which inside a callback is the thread running the async completion.
        if (this._onQueryFailed != null)
        {
            // Handlers run through the deployment dispatcher, so they can touch UI elements.
            System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                this._onQueryFailed(this, null);
            });
            return;
        }
        throw ex;
    }


    /// <summary>
    /// 响应消息事件
    /// </summary>
    private EventHandler<MessageEventArgs> _onResponse;
    /// <summary>
    /// 绑定响应消息事件
    /// </summary>
    /// <param name="value"></param>
    public void AddCompleted(EventHandler<MessageEventArgs> value)
    {
        //绑定实体查询完成事件
        var handler = this._onResponse;
        EventHandler<MessageEventArgs> comparand;
        do
        {
            comparand = handler;
            var value2 = (EventHandler<MessageEventArgs>)Delegate.Combine(comparand, value);
            handler = System.Threading.Interlocked.CompareExchange(ref this._onResponse, value2, comparand);
        }
        while (handler != comparand);
    }
    public void RemoveCompleted(EventHandler<MessageEventArgs> value)
    {
        //解除绑定实体查询完成事件
        var handler = this._onResponse;
        EventHandler<MessageEventArgs> comparand;
        do
        {
            comparand = handler;
            var value2 = (EventHandler<MessageEventArgs>)Delegate.Remove(comparand, value);
            handler = System.Threading.Interlocked.CompareExchange(ref this._onResponse, value2, comparand);
        }
        while (handler != comparand);
    }
    /// <summary>
    /// 触发响应消息事件
    /// </summary>
    private void DoResponse(string strMessage)
    {
        // A response that arrives with no completion handler is dropped.
        if (this._onResponse != null)
        {
            MessageEventArgs args = new MessageEventArgs(strMessage);
            System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                this._onResponse(this, args);
            });
        }
    }
    #endregion


    /// <summary>
    /// _url must be absolute, because new Uri throws on a relative string and that failure goes to
    /// DoQueryFailed.
    /// </summary>
    public void SendGet(string _url)
    {
        try
        {
            //创建网址
            Uri uri = new Uri(_url);
            //创建Http协议的网络请求
            this.SetRequest((HttpWebRequest)WebRequest.Create(uri));
            //开始获取响应流
            //第一个参数是一个回调函数，回调函数的参数IAsyncResult result就是用于存储响应流，这 个参数不用自己创建，直接从回调函数中获取即可
            GetRequest().BeginGetResponse(new AsyncCallback(ResponseCallBack), this);
        }
        catch (Exception ex)
        {
            DoQueryFailed(ex);
        }
    }

    private void ResponseCallBack(IAsyncResult result)
    {
        try
        {
            //从IAsyncResult 获取当前请求连接
            WebRequestClient req = result.AsyncState as WebRequestClient;
            // AsyncState is the client itself, passed by SendGet or RequestCallBack, so the
            // request read back is the one that started this call.
            if (req != null)
            {
                //通过EndGetResponse获取响应对象
                WebResponse response = req.GetRequest().EndGetResponse(result);
                if (response != null)
                {
                    //通过response获取响应流
                    Stream responseStream = response.GetResponseStream();
                    if (responseStream != null)
                    {
                        using (StreamReader sr = new StreamReader(responseStream))
                        {
                            // The whole body is read into one string before the completion handler
                            // is queued.
                            req.DoResponse(sr.ReadToEnd());
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Errors from EndGetResponse, such as HTTP error statuses raised as WebException, land
            // here.
            DoQueryFailed(ex);
        }
    }

    public void SendPost(string _url)
    {
        try
        {
            //创建网址
            Uri uri = new Uri(_url);
            //创建Http协议的网络请求
            this.SetRequest((HttpWebRequest)WebRequest.Create(uri));
            //开始获取响应流
            this.GetRequest().ContentType = "application/x-www-form-urlencoded";
            this.GetRequest().Method = "POST";
            // A POST needs its body written first, so the request stream is opened before any
            // response is requested.
            this.GetRequest().BeginGetRequestStream(new AsyncCallback(RequestCallBack), this);
        }
        catch (Exception ex)
        {
            DoQueryFailed(ex);
        }
    }

    private void RequestCallBack(IAsyncResult result)
    {
        try
        {
            //从IAsyncResult 获取当前请求连接
            WebRequestClient req = result.AsyncState as WebRequestClient;
            if (req != null)
            {
                //要提交的流
                using (StreamWriter sw = new StreamWriter(req.GetRequest().EndGetRequestStream(result)))
                {
                    // With no fields nothing is written, so an empty POST is sent.
                    if (req.GetFormData() != null && req.GetFormData().Count > 0)
                    {
                        foreach (KeyValuePair<string, string> kvp in req.GetFormData())
                        {
                            // Only values are URL-encoded and each pair ends in &, so fields {a:
                            // "x y", b: "1"} are written as a=x+y&b=1& in dictionary order.
                            sw.Write("{0}={1}&", kvp.Key, System.Net.HttpUtility.UrlEncode(kvp.Value));
                        }
                    }
                }
                // The response is requested after the using block disposes the writer, which
                // closes the request stream and sends the body.
                req.GetRequest().BeginGetResponse(new System.AsyncCallback(ResponseCallBack), req);
            }
        }
        catch (Exception ex)
        {
            DoQueryFailed(ex);
        }
    }
}
