using System.Linq;
using App.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DesktopRecorder.Tests
{
    [Collection("Recorder")]
    public class RecorderHelpersTests
    {
        [Fact]
        public void RewriteJsonActionRenamesAnyOtherActionOnceWhenOneKeyIsCounted()
        {
            RecorderState.KeyCount = 1;
            Assert.Equal("{\"action\":\"ObjectPattern\",\"step\":1}", RecorderHelpers.RewriteJsonAction("{ \"action\": \"InvokePattern\", \"step\": 1 }"));
            Assert.Equal(0, RecorderState.KeyCount);
        }

        [Fact]
        public void RewriteJsonActionKeepsExpandCollapseOtherCountsAndGivesEmptyForMalformedJson()
        {
            RecorderState.KeyCount = 1;
            foreach (string action in new[] { "ExpandCollapsePattern", "ExpandCollapsePattern.Collapse", "ExpandCollapsePattern.Expand" })
            {
                string json = "{ \"action\": \"" + action + "\" }";
                Assert.Equal(json, RecorderHelpers.RewriteJsonAction(json));
            }
            Assert.Equal(1, RecorderState.KeyCount);
            RecorderState.KeyCount = 2;
            Assert.Equal("{ \"action\": \"InvokePattern\" }", RecorderHelpers.RewriteJsonAction("{ \"action\": \"InvokePattern\" }"));
            Assert.Equal("", RecorderHelpers.RewriteJsonAction("{ \"action\": "));
        }

        static JArray Dequeued()
        {
            string json;
            Assert.True(RecorderState.EventQueue.TryDequeue(out json));
            return (JArray)JObject.Parse(json)["arguments"];
        }

        static string[] Keys(JToken record)
        {
            return ((JObject)record).Properties().Select(p => p.Name).ToArray();
        }

        [Fact]
        public void EnqueuedRequestsInsertTheirKeysInOrderAndPutThePatternAfterTheElement()
        {
            while (RecorderState.EventQueue.TryDequeue(out _)) { }
            RecorderHelpers.EnqueuePopupRequest("Save As");
            JArray popup = Dequeued();
            Assert.Equal(new[] { "title", "description", "parent", "duplicateIndex", "isDuplicated" }, Keys(popup[0]).Skip(17));
            Assert.Equal(new[] { "title", "description" }, Keys(popup[0]["parent"]).Skip(15));
            Assert.Equal("{\"label\":\"pattern\",\"value\":\"Save As\"}", popup[1].ToString(Newtonsoft.Json.Formatting.None));

            RecorderHelpers.EnqueueActionRequest("SetTitle", "Invoice");
            JArray action = Dequeued();
            Assert.Equal(new[] { "title", "parent", "duplicateIndex", "isDuplicated" }, Keys(action[0]).Skip(17));
            Assert.Equal("title", Keys(action[0]["parent"]).Last());
            Assert.Equal("{\"label\":\"pattern\",\"value\":\"Invoice\"}", action[1].ToString(Newtonsoft.Json.Formatting.None));
        }
    }
}
