/*
 * Connects a UI Automation recorder to a local HTTP service and builds recorded steps as JSON.
 * Most methods send a blocking GET through WebClient, then either discard or return the reply, and
 * log failures instead of throwing. RunHighlightLoop polls the same service once a second.
 * Depending on the reply, it exits the process or highlights an element from
 * RecorderState.SpiedElements. RewriteJsonAction renames a step's action under a KeyCount flag,
 * and the two Enqueue methods build empty step templates and push them onto
 * RecorderState.EventQueue. State is shared through static RecorderState members: RootElement,
 * KeyCount, SpiedElements and EventQueue.
 */
namespace App.Text
{
using System;
using System.Collections.Generic;
    using System.Threading;
using System.Linq;
using System.Net;
using System.Runtime.ExceptionServices;
    using System.Security;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Interop.UIAutomationCore;
using VelnoTo;

    /// <summary>
    /// All members are static. Each public method carries HandleProcessCorruptedStateExceptions,
    /// which under the .NET Framework lets its catch blocks also receive corrupted-state exceptions
    /// such as access violations.
    /// </summary>
    internal class RecorderHelpers
    {
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static bool IsNull(object value)
        {
            // This is a reference check only, so boxed defaults such as 0 or an empty string count
            // as non-null.
            if (value == null)
            {
                return true;
            }
            return false;
        }
         
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void Pause(int milliseconds)
        {
            // Blocks the calling thread. RunHighlightLoop uses this as its one-second poll
            // interval.
            Thread.Sleep(milliseconds);
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void SendSpyEvent(string type)
        {
            WebClient webClient = new WebClient();
            // Cleared before the request is sent, so the root element is reset even when the
            // request fails.
            RecorderState.RootElement = null;
            try
            {
                // The type is escaped so that spaces or & in it cannot split the query. The
                // response body is discarded.
                webClient.DownloadString("http://localhost:5555/flushpayload?type=" + Uri.EscapeDataString(type));
            }
            catch (Exception exception)
            {
                Logger.LogError("Flush_Payload_inside_catch_", exception.ToString());
            }
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static string RewriteJsonAction(string json)
        {
            try
            {
                // Parsing runs before the KeyCount check, so malformed JSON returns an empty
                // string even when no rewrite would apply.
                var jsonObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(json);
                // The rewrite happens only when KeyCount is exactly 1 and the action is none of
                // the three expand/collapse names. For example, an action of Click becomes
                // ObjectPattern and KeyCount drops to 0, while an Expand action leaves both the
                // JSON and KeyCount untouched.
                if (RecorderState.KeyCount == 1)
                {
                    if (jsonObject.Property("action").Value.ToString() != "ExpandCollapsePattern")
                    {
                        if (jsonObject.Property("action").Value.ToString() != "ExpandCollapsePattern.Collapse")
                        {
                            if (jsonObject.Property("action").Value.ToString() != "ExpandCollapsePattern.Expand")
                            {
                                jsonObject.Property("action").Value.Replace("ObjectPattern");
                                // The output is compact, so its whitespace can differ from the
                                // input text.
                                json = Newtonsoft.Json.JsonConvert.SerializeObject(jsonObject, Newtonsoft.Json.Formatting.None);
                                // Resetting here makes the rewrite one-shot: the next call sees
                                // KeyCount 0 and returns its input as is.
                                RecorderState.KeyCount = 0;
                                return json;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("Exception: " + exception.ToString());
                // An empty string marks failure. This includes JSON with no action property, where
                // Property returns null and the Value access throws inside the try.
                return "";
            }
            // Reached when no rewrite applies, so the caller gets back the original text, not a
            // re-serialized copy.
            return json;
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static string FetchRemoteText(int x, int y)
        {
            string result = "";
            WebClient client = new WebClient();
            try
            {
                // The coordinates are appended as integers, so they need no escaping.
                result = client.DownloadString("http://localhost:5555/getresult?type=CursorButtonPosition&x=" + x + "&y=" + y);
            }
            catch (Exception exception)
            {
                Logger.LogError("ExceptionForHelperMethod", exception.ToString());
            }
            // Returns an empty string when the request fails, so callers cannot tell a failure
            // from an empty reply.
            return result;
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void RunHighlightLoop()
        {
            // Returns only through Environment.Exit, so it occupies the calling thread for good,
            // one poll per second.
            while (true)
            {
                string response = "";
                WebClient client = new WebClient();
                try
                {
                    response = client.DownloadString("http://localhost:5555/getresult?type=isShutDownPosted");
                    // Matches the exact reply yes and then terminates the whole process with exit
                    // code 0.
                    if (response == "yes")
                    {
                        Environment.Exit(0);
                    }

                    // The index is the segment after the first pipe. A reply of TO_LIGHT_UP|3
                    // gives parts[1] = 3, which highlights the fourth element in SpiedElements,
                    // since ElementAt counts from 0.
                    if (response.Contains("TO_LIGHT_UP|"))
                    {
                        string[] parts = response.Split('|');
                        int index = int.Parse(parts[1]);
                        // A non-numeric index, or one outside SpiedElements, throws here. The
                        // exception is logged and the loop keeps polling.
                        IUIAutomationElement element = RecorderState.SpiedElements.ElementAt(index);
                        Highlighter.Highlight(element);
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogError("ExceptionForHelperMethod", exception.ToString());
                }
                // Sits outside the try, so the pause also follows failed polls and keeps retries
                // to about one per second.
                Pause(1000);
            }
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void SendStatus(string input)
        {
            WebClient client = new WebClient();
            try
            {
                // Unlike the flush calls, input is appended without Uri.EscapeDataString, so it is
                // sent exactly as given.
                client.DownloadString("http://localhost:5555/postsearchedProcessId?input=" + input);
            }
            catch (Exception exception)
            {
                Logger.LogError("ExceptionForHelperMethod", exception.ToString());
            }
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void SendQuery(string type)
        {
            WebClient client = new WebClient();
            try
            {
                // Sends the same request as SendSpyEvent, but leaves RecorderState.RootElement as
                // it is.
                client.DownloadString("http://localhost:5555/flushpayload?type=" + Uri.EscapeDataString(type));
            }
            catch (Exception exception)
            {
                Logger.LogError("Flush_Payload_inside_catch_", exception.ToString());
            }
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void EnqueuePopupRequest(string pattern)
        {
            try
            {
                // A template step in which every element and parent field is empty. Apart from the
                // fixed action name, only the pattern value added below carries data.
                ActionStep step = new ActionStep
                {
                    action = "ObjectPatern",
                    popupName = "",
                    arguments = new List<ElementRecord>
                    {
                        new ElementRecord
                        {
                            name = "",
                            text = "",
                            tagName = "",
                            logicalname = "",
                            boundingRectangle = "",
                            X = "",
                            Y = "",
                            height = "",
                            width = "",
                            isEnabled = "",
                            processId = "",
                            nativeWindowHandle = "",
                            controlType = "",
                            isContentElement = "",
                            isControlElement = "",
                            className = "",
                            id = "",
                            title = "",
                            parent = new DesktopRecorderPOC.ParentElementProperties
                            {
                                name = "",
                                text = "",
                                boundingRectangle = "",
                                X = "",
                                Y = "",
                                height = "",
                                width = "",
                                isEnabled = "",
                                processId = "",
                                nativeWindowHandle = "",
                                controlType = "",
                                isContentElement = "",
                                isControlElement = "",
                                className = "",
                                id = ""
                            }
                        }
                    }
                };
                // The step is round-tripped through JObject because properties must be inserted at
                // set positions, which the typed object cannot express.
                string serialized = Newtonsoft.Json.JsonConvert.SerializeObject(step, Newtonsoft.Json.Formatting.None);
                var root = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(serialized);
                var arguments = (Newtonsoft.Json.Linq.JArray)root["arguments"];
                var element = (Newtonsoft.Json.Linq.JObject)arguments[0];
                // The order of these inserts matters. Each AddAfterSelf on parent places the new
                // property directly after parent, so the result reads parent, duplicateIndex,
                // isDuplicated.
                element.Property("title").AddAfterSelf(new Newtonsoft.Json.Linq.JProperty("description", ""));
                element.Property("parent").AddAfterSelf(new Newtonsoft.Json.Linq.JProperty("isDuplicated", ""));
                element.Property("parent").AddAfterSelf(new Newtonsoft.Json.Linq.JProperty("duplicateIndex", ""));
                var parent = (Newtonsoft.Json.Linq.JObject)element["parent"];
                // Relies on parent having a title property in the serialized output. If it has
                // none, Property returns null and this line throws into the general catch.
                parent.Property("title").AddAfterSelf(new Newtonsoft.Json.Linq.JProperty("description", ""));
                // Added as a sibling in the arguments array, which then holds two entries: the
                // empty element and a label/value object carrying the pattern.
                element.AddAfterSelf(new Newtonsoft.Json.Linq.JObject(
                    new Newtonsoft.Json.Linq.JProperty("label", "pattern"),
                    new Newtonsoft.Json.Linq.JProperty("value", pattern)));
                string result = Newtonsoft.Json.JsonConvert.SerializeObject(root, Newtonsoft.Json.Formatting.None);
                // Only the finished compact JSON is queued; this method sends nothing itself.
                RecorderState.EventQueue.Enqueue(result);
            }
            catch (UnauthorizedAccessException unauthorizedException)
            {
                Logger.LogError("UnauthorizedAccessException", unauthorizedException.ToString());
            }
            catch (System.Runtime.InteropServices.SEHException sehException)
            {
                Logger.LogError("SEHException", sehException.ToString());
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                Logger.LogError("SEHException", comException.ToString());
            }
            catch (Exception exception)
            {
                // Failures other than the three types above go to the console rather than through
                // Logger.
                Console.WriteLine(exception.ToString());
            }
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public static void EnqueueActionRequest(string action, string pattern)
        {
            try
            {
                // The same template as EnqueuePopupRequest, except that it uses the caller's
                // action, sets no boundingRectangle on the element or parent, gives the parent a
                // title and adds no description properties.
                ActionStep step = new ActionStep
                {
                    action = action,
                    popupName = "",
                    arguments = new List<ElementRecord>
                    {
                        new ElementRecord
                        {
                            name = "",
                            text = "",
                            tagName = "",
                            logicalname = "",
                            X = "",
                            Y = "",
                            height = "",
                            width = "",
                            isEnabled = "",
                            processId = "",
                            nativeWindowHandle = "",
                            controlType = "",
                            isContentElement = "",
                            isControlElement = "",
                            className = "",
                            id = "",
                            title = "",
                            parent = new DesktopRecorderPOC.ParentElementProperties
                            {
                                name = "",
                                text = "",
                                X = "",
                                Y = "",
                                height = "",
                                width = "",
                                isEnabled = "",
                                processId = "",
                                nativeWindowHandle = "",
                                controlType = "",
                                isContentElement = "",
                                isControlElement = "",
                                className = "",
                                id = "",
                                title = ""
                            }
                        }
                    }
                };
                string serialized = Newtonsoft.Json.JsonConvert.SerializeObject(step, Newtonsoft.Json.Formatting.None);
                var root = Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(serialized);
                var arguments = (Newtonsoft.Json.Linq.JArray)root["arguments"];
                var element = (Newtonsoft.Json.Linq.JObject)arguments[0];
                // As in EnqueuePopupRequest, these two inserts leave parent, duplicateIndex,
                // isDuplicated in that order.
                element.Property("parent").AddAfterSelf(new Newtonsoft.Json.Linq.JProperty("isDuplicated", ""));
                element.Property("parent").AddAfterSelf(new Newtonsoft.Json.Linq.JProperty("duplicateIndex", ""));
                // The pattern again travels in a second arguments entry, after the empty element.
                element.AddAfterSelf(new Newtonsoft.Json.Linq.JObject(
                    new Newtonsoft.Json.Linq.JProperty("label", "pattern"),
                    new Newtonsoft.Json.Linq.JProperty("value", pattern)));
                string result = Newtonsoft.Json.JsonConvert.SerializeObject(root, Newtonsoft.Json.Formatting.None);
                RecorderState.EventQueue.Enqueue(result);
            }
            catch (UnauthorizedAccessException unauthorizedException)
            {
                Logger.LogError("UnauthorizedAccessException", unauthorizedException.ToString());
            }
            catch (System.Runtime.InteropServices.SEHException sehException)
            {
                Logger.LogError("SEHException", sehException.ToString());
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                Logger.LogError("SEHException", comException.ToString());
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.ToString());
            }
        }
    }
}
