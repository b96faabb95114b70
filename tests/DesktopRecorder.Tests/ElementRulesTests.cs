using System;
using System.Collections;
using System.Linq;
using System.Threading;
using App.Text;
using Interop.UIAutomationCore;
using Xunit;

namespace DesktopRecorder.Tests
{
    /// <summary>
    /// The rules that spying rests on, over the elements of TestDesktop.json. The UI Automation
    /// types are embedded interop types, which no other assembly can name, so the calls that take
    /// them go through reflection.
    /// </summary>
    [Collection("Recorder")]
    public class ElementRulesTests
    {
        internal const string ResetPath = "//window[@classname='InvoiceForm[contains(@name,'Invoice[@automationid='InvoiceForm"
            + "//pane[@classname='Panel[contains(@name,'Lines[@automationid='pnlLines"
            + "//group[@classname='GroupBox[contains(@name,'Totals"
            + "//pane[@classname='Panel[contains(@name,'Buttons[@automationid='pnlButtons[position()='0"
            + "//button1";

        readonly CUIAutomation automation = new CUIAutomation();

        public ElementRulesTests()
        {
            typeof(RecorderState).GetField("Automation").SetValue(null, automation);
            RecorderState.WindowTitle = "Invoice";
        }

        static object Call(Type type, string method, params object[] args)
        {
            return type.GetMethod(method).Invoke(null, args);
        }

        object At(int x, int y)
        {
            Type pointType = typeof(CUIAutomation).Assembly.GetType("Interop.UIAutomationCore.tagPOINT");
            object point = Activator.CreateInstance(pointType);
            pointType.GetField("x").SetValue(point, x);
            pointType.GetField("y").SetValue(point, y);
            return typeof(CUIAutomation).GetMethod("ElementFromPoint").Invoke(automation, new[] { point });
        }

        [Fact]
        public void BuildElementPathStartsWithTypeAndIndexAndAddsPredicatesOverFiveLevels()
        {
            Assert.Equal(ResetPath, Call(typeof(ElementTextExtractor), "BuildElementPath", At(240, 180)));
        }

        [Fact]
        public void GetElementLabelFallsBackFromValueToNameIdClassAndControlType()
        {
            Assert.Equal("12.50", Call(typeof(ElementInspector), "GetElementLabel", At(150, 120)));
            Assert.Equal("Terms", Call(typeof(ElementInspector), "GetElementLabel", At(330, 120)));
            Assert.Equal("lblNote", Call(typeof(ElementInspector), "GetElementLabel", At(400, 120)));
            Assert.Equal("Static", Call(typeof(ElementInspector), "GetElementLabel", At(450, 120)));
            Assert.Equal("50006", Call(typeof(ElementInspector), "GetElementLabel", At(510, 120)));
        }

        [Fact]
        public void GetElementValueTextLeavesOutExcludedTypesAndElementsWithoutValue()
        {
            Assert.Equal("12.50", Call(typeof(ElementInspector), "GetElementValueText", At(150, 120)));
            Assert.Null(Call(typeof(ElementInspector), "GetElementValueText", At(330, 120)));
            Assert.Null(Call(typeof(ElementInspector), "GetElementValueText", At(250, 120)));
        }

        [Fact]
        public void CaptureSnapshotMeasuresOffsetsFromTheRawParent()
        {
            Call(typeof(ElementSnapshot), "CaptureSnapshot", At(240, 180));
            Assert.Equal(new[] { "80", "10", "60", "20" },
                new[] { ElementSnapshot.OffsetLeft, ElementSnapshot.OffsetTop, ElementSnapshot.Width, ElementSnapshot.Height });
        }

        [Fact]
        public void CachedPathsGoToPrimaryTextBoxPathForATextBoxElseToPrimaryPathAndAlwaysToSecondaryPath()
        {
            RecorderState.PrimaryTextBoxPath = null;
            Call(typeof(ElementTextExtractor), "CachePrimaryPath", At(240, 180));
            Assert.Equal(ResetPath, RecorderState.PrimaryPath);
            Assert.Null(RecorderState.PrimaryTextBoxPath);
            Call(typeof(ElementTextExtractor), "CachePrimaryPath", At(250, 120));
            Assert.Equal("//pane[@classname='#32769[contains(@name,'Desktop"
                + "//window[@classname='InvoiceForm[contains(@name,'Invoice[@automationid='InvoiceForm//text box0", RecorderState.PrimaryTextBoxPath);
            Assert.Equal(ResetPath, RecorderState.PrimaryPath);
            Call(typeof(ElementTextExtractor), "CacheSecondaryPath", At(240, 180));
            Assert.Equal(ResetPath, RecorderState.SecondaryPath);
        }

        [Fact]
        public void AWalkThatFailsBeforeItsFirstLevelClearsTheCachedPathsAndOnlyLogs()
        {
            Call(typeof(ElementTextExtractor), "CachePrimaryPath", At(240, 180));
            Call(typeof(ElementTextExtractor), "CacheSecondaryPath", At(240, 180));
            RecorderState.IsPaused = true;
            // Logo reports no control type, so the sibling search throws.
            Call(typeof(ElementTextExtractor), "CachePrimaryPath", At(570, 120));
            Call(typeof(ElementTextExtractor), "CacheSecondaryPath", At(570, 120));
            Assert.Null(RecorderState.PrimaryPath);
            Assert.Null(RecorderState.SecondaryPath);
            Assert.True(RecorderState.IsPaused);
        }

        [Fact]
        public void TwoHoverCapturesAtOnceLeaveOneWholeHierarchyRootFirst()
        {
            typeof(RecorderState).GetField("HoveredElement").SetValue(null, At(240, 180));
            typeof(RecorderState).GetField("RootElement").SetValue(null, At(105, 105));
            while (RecorderState.SpyQueue.TryDequeue(out _)) { }
            VelnoTo.ElementHierarchy.ThreadForSpy();
            VelnoTo.ElementHierarchy.ThreadForSpy();
            Assert.True(SpinWait.SpinUntil(() => RecorderState.SpyQueue.Count == 2, 30000));
            var spied = (IEnumerable)typeof(RecorderState).GetField("SpiedElements").GetValue(null);
            Assert.Equal(new[] { "Desktop", "Invoice", "Lines", "Totals", "Buttons", "Reset" },
                spied.Cast<object>().Select(element => element.GetType().GetProperty("CurrentName").GetValue(element)));
        }
    }
}
