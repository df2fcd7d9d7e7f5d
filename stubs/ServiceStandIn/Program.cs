// Stands in for the app's web service, on 127.0.0.1 only (port from the first argument, 5080 by
// default). It serves the two form posts the app makes:
//   /Register    username, mobile, password: a plain stand-in of a sign-up service, "ok" when all
//                three are there (not blank), else a short message;
//   /SuggestAdd  SuggestByBar, SuggestContent, SuggestMessage: each message is kept, one line in
//                suggestions.txt in the folder it runs in, and answered "ok".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefix = "http://127.0.0.1:" + (args.Length > 0 ? args[0] : "5080") + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("listening on " + prefix);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            Dictionary<string, string> form = ReadForm(context.Request);
            string reply;
            switch (context.Request.Url.AbsolutePath)
            {
                case "/Register":
                    reply = Has(form, "username") && Has(form, "mobile") && Has(form, "password") ? "ok" : "username, mobile and password are all needed";
                    break;
                case "/SuggestAdd":
                    string line = string.Join("\t", Field(form, "SuggestByBar"), Field(form, "SuggestContent"), Field(form, "SuggestMessage").Replace('\n', ' '));
                    File.AppendAllText("suggestions.txt", line + Environment.NewLine);
                    reply = "ok";
                    break;
                default:
                    context.Response.StatusCode = 404;
                    reply = "not found";
                    break;
            }
            Console.WriteLine(context.Request.Url.AbsolutePath + " -> " + context.Response.StatusCode + " " + reply);
            byte[] body = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            foreach (string pair in reader.ReadToEnd().Split('&'))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                if (kv[0].Length > 0) form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
            }
        }
        return form;
    }

    private static bool Has(Dictionary<string, string> form, string key)
    {
        return !string.IsNullOrWhiteSpace(Field(form, key));
    }

    private static string Field(Dictionary<string, string> form, string key)
    {
        string value;
        return form.TryGetValue(key, out value) ? value : string.Empty;
    }
}
