/*
 * Checks three core behaviours: label codes map to fixed names, with an unknown code giving an
 * empty string. A named event built through BerryEventSystem reaches a listener once even when
 * that listener is added twice. The root object found after boot is the same instance after a
 * scene load.
 */
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void LabelNamesFollowTheirCodes()
    {
        Assert.Equal("简单", XLabelUtils.LabelType("1001"));
        Assert.Equal("解密", XLabelUtils.LabelType("1008"));
        Assert.Equal("美轮美奂", XLabelUtils.LabelType("1011"));
        Assert.Equal("", XLabelUtils.LabelType("1012"));
    }

    [Fact]
    public void NamedEventsReachEachListenerOnce()
    {
        BerryEventSystem.CreateBerryEvent<int>("scoreEvent");
        int sum = 0;
        UnityEngine.Events.UnityAction<int> add = v => sum += v;
        var ev = BerryEventSystem.GetBerryEvent<int>("scoreEvent");
        ev.AddListener(add);
        // The same delegate is added a second time, yet sum must go from 0 to 5, not to 10.
        ev.AddListener(add);
        BerryEventSystem.GetBerryEvent<int>("scoreEvent").Invoke(5);
        Assert.Equal(5, sum);
        ev.RemoveListener(add);
        ev.Invoke(5);
        Assert.Equal(5, sum);
        Assert.Null(BerryEventSystem.GetBerryEvent("scoreEvent"));
    }

    [Fact]
    public void KeptRootSurvivesASceneLoad()
    {
        var host = World.Boot();
        var root = World.Find("GameRoot");
        Engine.LoadScene("Main");
        host.Frames(2);
        Assert.Equal("Main", Engine.ActiveScene);
        Assert.True(Host.Find("GameRoot") == root);
    }
}
