using App.Text;
using Interop.UIAutomationCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

namespace VelnoTo
{
    /// <summary>
    /// Builds the JSON for the hovered element and its ancestors on one thread and forwards queued
    /// entries to the recorder on another.
    /// </summary>
    public class ElementHierarchy
    {
        /// <summary>
        /// Loops until an exception ends it; any caught exception stops forwarding for good, since
        /// the loop is not re-entered.
        /// </summary>
        [SecurityCritical, HandleProcessCorruptedStateExceptions]
        public static void sendSpyData()
        {
            try
            {
                while (true)
                {
                    // Polls every 50 ms instead of blocking on the queue.
                    if (!RecorderState.SpyQueue.IsEmpty)
                    {
                        String json;
                        // Peeks first and dequeues only after SendQuery returns, so an entry stays
                        // at the head if sending throws.
                        RecorderState.SpyQueue.TryPeek(out json);
                        RecorderHelpers.SendQuery(json);
                        RecorderState.SpyQueue.TryDequeue(out json);
                    }
                    RecorderHelpers.Pause(50);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.LogError("Console", ex.ToString());
                //Unauthorized exception can occur due to elevated access data from lower access level. This is soft error. Ignore this exception.
            }
            catch (SEHException se)
            {
                Logger.LogError("Console", se.ToString());
            }
            catch (COMException ex)
            {
                Logger.LogError("Error", ex.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception " + e);
            }
        }

        /// <summary>
        /// Forwards the recorded steps the same way, each one rewritten by RewriteJsonAction.
        /// </summary>
        public static void sendEventData()
        {
            while (true)
            {
                String json;
                if (RecorderState.EventQueue.TryDequeue(out json))
                {
                    RecorderHelpers.SendSpyEvent(RecorderHelpers.RewriteJsonAction(json));
                }
                RecorderHelpers.Pause(50);
            }
        }

        /// <summary>
        /// Runs once per call; the element tree is walked only while ClickX is 0, so a click
        /// position suppresses the hover capture.
        /// </summary>
        [SecurityCritical, HandleProcessCorruptedStateExceptions]
        private static void captureSpyData()
        {
            try
            {
                String value = null;
                JArray resultJson = new JArray();
                IUIAutomationElement idleElement = null;
                if (RecorderState.ClickX == 0)
                {
                    idleElement = RecorderState.HoveredElement;
                    var hierarchylevel = 0;
                    List<IUIAutomationElement> elementList = RecorderState.SpiedElements;
                    // SpiedElements is shared state and is refilled from scratch on every
                    // capture.
                    elementList.Clear();
                    // Walks at most 10 levels upward, element first, so index 0 in the JSON is the
                    // hovered element and its level is 0.
                    while (idleElement != null && hierarchylevel < 10)
                    {
                        elementList.Add(idleElement);
                        value = ElementInspector.BuildSpyElementJson(idleElement,
                            RecorderState.RootElement, hierarchylevel);
                        // Round-trips the built string through JObject so each level is added as
                        // an object, not as a quoted string.
                        JObject newJObject = JsonConvert.DeserializeObject<JObject>(value);
                        resultJson.Add(new JObject(newJObject));
                        hierarchylevel++;
                        // Uses the control view, so raw-only containers are skipped between
                        // levels.
                        idleElement = RecorderState.Automation.ControlViewWalker.GetParentElement(idleElement);
                    }
                    if (elementList.Count != 0)
                    {
                        // Only the element list is reversed, root first; the JSON array keeps the
                        // hovered element first.
                        elementList.Reverse();
                        String jsonString = JsonConvert.SerializeObject(resultJson);
                        Console.WriteLine("SEding Data");
                        // Nothing is queued when HoveredElement is null.
                        RecorderState.SpyQueue.Enqueue(jsonString);
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.LogError("Console", ex.ToString());
                //Unauthorized exception can occur due to elevated access data from lower access level. This is soft error. Ignore this exception.
            }
            catch (SEHException se)
            {
                Logger.LogError("Console", se.ToString());
            }
            catch (COMException ex)
            {
                Logger.LogError("Error", ex.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception " + e);
            }
        }

        public static void ThreadForSpy()
        {
            // Foreground thread, so a capture in progress can keep the process alive until it
            // finishes. Captures take turns, since each one refills the shared SpiedElements list.
            Thread spyThread = new Thread(() => { lock (RecorderState.SpiedElements) ElementHierarchy.captureSpyData(); });
            spyThread.Start();
        }

        public static void startSpyDataSender()
        {
            Thread pipeThread = new Thread(ElementHierarchy.sendSpyData);
            // Background so the endless forwarding loop does not keep the process from exiting.
            pipeThread.IsBackground = true;
            pipeThread.Start();
        }
    }
}
