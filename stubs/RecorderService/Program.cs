// Stand-in for the local recorder service that the program calls on localhost:5555. It prints
// what the program sends, a line each, and answers the program's questions from the requests it
// has had. /shutdown and /lightup?index=n post those requests, for a person or a test.
using System;
using System.Net;
using System.Text;

namespace RecorderService
{
    class Program
    {
        static void Main()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:5555/");
            listener.Start();
            Console.WriteLine("Listening on http://localhost:5555/");
            bool shutdownPosted = false;
            string lightUpIndex = null;
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                var query = context.Request.QueryString;
                string answer = "";
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/flushpayload":
                        Console.WriteLine(query["type"]);
                        break;
                    case "/postsearchedProcessId":
                        Console.WriteLine(query["input"]);
                        break;
                    case "/shutdown":
                        shutdownPosted = true;
                        break;
                    case "/lightup":
                        lightUpIndex = query["index"];
                        break;
                    case "/getresult":
                        if (query["type"] == "isShutDownPosted")
                        {
                            // A posted highlight is answered once.
                            answer = shutdownPosted ? "yes" : lightUpIndex != null ? "TO_LIGHT_UP|" + lightUpIndex : "no";
                            lightUpIndex = null;
                        }
                        else if (query["type"] == "CursorButtonPosition")
                        {
                            // The centre of a box x wide and y high.
                            answer = int.Parse(query["x"]) / 2 + "," + int.Parse(query["y"]) / 2;
                        }
                        break;
                    default:
                        context.Response.StatusCode = 404;
                        break;
                }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
