// Stand-in for the SMS provider's HTTP API, a server that can't be had here. Usage: SmsProvider <port> <user> <password>
// It listens on 127.0.0.1 only and keeps what it is sent in memory:
//   POST /send?user=&pass=&numbers=905…,905…&message=…  records time, number and message for each number: "OK <count>" or "HATA <reason>"
//   POST /report?user=&pass=                            one line a recorded message: "yyyy-MM-dd HH:mm:ss;number;message"
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Web;

static class SmsProvider
{
    static void Main(string[] args)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("SMS provider stand-in on http://127.0.0.1:" + args[0] + "/");
        List<string> sent = new List<string>();
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            Uri url = new Uri("http://127.0.0.1" + context.Request.RawUrl); // Mono's Request.Url decodes the query as Latin-1
            NameValueCollection query = HttpUtility.ParseQueryString(url.Query);
            string[] numbers = (query["numbers"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string answer;
            if (query["user"] != args[1] || query["pass"] != args[2])
                answer = "HATA Kullanıcı adı veya şifre hatalı";
            else if (url.AbsolutePath == "/report")
                answer = string.Join("\n", sent);
            else if (url.AbsolutePath != "/send")
                answer = "HATA Bilinmeyen işlem";
            else if (string.IsNullOrEmpty(query["message"]))
                answer = "HATA Mesaj boş";
            else if (numbers.Length == 0)
                answer = "HATA Numara yok";
            else
            {
                foreach (string number in numbers)
                    sent.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ";" + number + ";" + query["message"]);
                answer = "OK " + numbers.Length;
            }
            byte[] body = Encoding.UTF8.GetBytes(answer);
            try
            {
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (ObjectDisposedException) { } // HttpListener has already answered a POST with no length
        }
    }
}
